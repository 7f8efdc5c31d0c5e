// Stand-in for UnityEngine.Time: game time advances in the frames the start runs, scaled by
// timeScale; inside FixedUpdate, time and deltaTime are the fixed step's, as in Unity.
namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        static float fixedStep = 0.02f;

        public static float time { get { return (float)timeAsDouble; } }

        public static double timeAsDouble { get { return Engine.inFixedStep ? Engine.fixedTime : Engine.time; } }

        public static float deltaTime { get { return Engine.inFixedStep ? fixedStep : (float)Engine.deltaTime; } }

        public static float unscaledTime { get { return (float)Engine.unscaledTime; } }

        public static float fixedDeltaTime
        {
            get { return fixedStep; }
            set { fixedStep = value; }
        }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0 ? 0 : value; }
        }

        public static int renderedFrameCount { get { return Engine.frameCount; } }
    }
}
