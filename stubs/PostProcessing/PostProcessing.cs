// Stand-in for the post-processing stack (v1): not the real package. It only draws, so nothing
// happens here; the profile and its switches exist so the game can set them and a host can read them.
namespace UnityEngine.PostProcessing
{
    public abstract class PostProcessingModel
    {
        public bool enabled { get; set; }
    }

    public class BloomModel : PostProcessingModel
    {
    }

    public class GrainModel : PostProcessingModel
    {
    }

    public class PostProcessingProfile : UnityEngine.Object
    {
        private readonly BloomModel m_Bloom = new BloomModel();
        private readonly GrainModel m_Grain = new GrainModel();

        public BloomModel bloom
        {
            get { return m_Bloom; }
        }

        public GrainModel grain
        {
            get { return m_Grain; }
        }
    }

    public class PostProcessingBehaviour : UnityEngine.MonoBehaviour
    {
        public PostProcessingProfile profile;
    }
}
