// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): BaseFinger and Gesture data (no input is read).
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class BaseFinger
    {
        public Vector2 position;
    }

    public class Gesture : BaseFinger
    {
    }
}
