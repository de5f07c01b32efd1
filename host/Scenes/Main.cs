// Scene "Main" as its scene file would hold it, and the small scenes "Dead" and "EndProlog".
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void BuildMain()
        {
            EventSystemObject();
        }

        static void BuildDead()
        {
            EventSystemObject();
        }

        static void BuildEndProlog()
        {
            EventSystemObject();
        }
    }
}
