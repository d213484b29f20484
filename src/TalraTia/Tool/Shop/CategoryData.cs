// SKELETON
using System.Collections.Generic;
using UnityEngine;

namespace TalraTia.Tool.Shop
{
    public class CategoryData : ScriptableObject
    {
        public List<SubCategoryData> subCategories;
    }
}
