using System.Collections.Generic;
using UnityEngine;

namespace TalraTia.Tool.Shop
{
    /// <summary>
    /// A category of the shop (one page), made of sub-categories; one of its skins is in use at a time.
    /// </summary>
    public class CategoryData : ScriptableObject
    {
        public List<SubCategoryData> subCategories;
    }
}
