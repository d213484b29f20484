using System.Collections.Generic;
using TalraTia.Tech.Items;

namespace TalraTia.Tool.Shop
{
    /// <summary>
    /// A sub-category of skins.
    /// </summary>
    public class SubCategorySkinData : SubCategoryData
    {
        public List<Skin> skins;
    }
}
