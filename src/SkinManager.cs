// SKELETON
namespace TalraTia.Tech.Items
{
    public class SkinManager : SingletonMB<SkinManager>
    {
        public void CollectSkin(Skin skin) => throw new System.NotImplementedException();

        public void RestIsUsed() => throw new System.NotImplementedException();
    }
}
