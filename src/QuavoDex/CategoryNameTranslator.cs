/*
 * Maps an English category title to its localized title for the selected embassy, returning the
 * input unchanged when English is selected, nothing matches, or the lookup throws.
 */
using System;
using System.Collections.Generic;
using Brirorex.Mobile.Framework;

namespace QuavoDex
{
	public static class CategoryNameTranslator
	{
		public static string LocalizeName(string categoryNameIn)
		{
			try
			{
				if (AppSelections.IsEnglishSelected)
				{
					return categoryNameIn;
				}
				List<CategoryRecord> categories = CategoriesAccessor.GetCategories(AppSelections.SelectedEmbassyId);
				if (categories != null)
				{
					foreach (CategoryRecord category in categories)
					{
						// The first matching English title wins.
						if (category.TitleEnglish == categoryNameIn)
						{
							return category.TitleLocalized;
						}
					}
				}
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
			return categoryNameIn;
		}
	}
}
