// Scene 1, the game (story levels and endless mode): what its scripts find or have wired.
using UnityEngine;
using static Example.Build;

namespace Example
{
    static class GameScene
    {
        public static void Build()
        {
            GameObject cam = Obj("Main Camera", null, 0, 1, -10, "MainCamera");
            cam.AddComponent<Camera>();
        }
    }
}
