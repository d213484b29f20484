// SKELETON
using TalraTia.Tech;

namespace TalraTia.Tech.ChestRoom
{
    public class ChestRoomKeysManager : SingletonMB<ChestRoomKeysManager>
    {
        public bool ShouldSpawnKey(int level) => throw new System.NotImplementedException();
    }
}
