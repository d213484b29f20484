// SKELETON
using System.Collections.Generic;
using TalraTia.Tech.Items;

namespace TalraTia.Tool.Shop
{
    public class SubCategorySkinData : SubCategoryData
    {
        public List<Skin> skins;
    }
}
