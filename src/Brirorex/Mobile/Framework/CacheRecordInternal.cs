/*
 * Holds one cache entry: a key, a string value, its creation time, a lifetime in ticks, a
 * never-expire flag and the name of the value's type.
 */
using System;
using Android.Content;
using Android.Database.Sqlite;
using Android.App;
using Android.Database;

namespace Brirorex.Mobile.Framework
{
	public class CacheRecordInternal
	{
		private bool m_neverExpire;

		public CacheRecordInternal()
		: base()
		{
			Created = System.DateTime.Now;
		}
		public CacheRecordInternal(string keyIn, string valueIn,
			DateTime createdTimeIn, long lifeInTicks, bool neverExpireIn, Type valueTypeIn)
			: base()
		{
			Key = keyIn;
			Value = valueIn ;
			Created = createdTimeIn;
			LiveInTicks = lifeInTicks;
			NeverExpire = neverExpireIn;
			// ToString gives the namespace-qualified name without the assembly, and
			// GetDataValueType later resolves that name. A null valueTypeIn throws here.
			DataValueTypeName = valueTypeIn.ToString();
		}

		public string Key { get; set; }
		public string Value { get; set; }
		public System.DateTime Created { get; set; }
		public TimeSpan Life
		{
			// One tick is 100 ns, so a LiveInTicks of 600,000,000 gives a Life of one minute.
			get { return new TimeSpan(this.LiveInTicks); }
		}

		public long LiveInTicks { get; set; }

		public bool NeverExpire
		{
			get { return m_neverExpire; }
			set { m_neverExpire = value; }
		}


		public Type GetDataValueType()
		{
			// Returns null when the stored name cannot be resolved to a type.
			return Type.GetType(DataValueTypeName);
		}

		public string DataValueTypeName { get; set; }
	}
}
