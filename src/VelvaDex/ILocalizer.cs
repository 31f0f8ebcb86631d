/*
 * Contract for translating one string value into another.
 */
namespace VelvaDex
{
	public interface ILocalizer
	{
		string Translate(string value);
	}
}
