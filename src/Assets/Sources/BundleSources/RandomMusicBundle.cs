/*
 * A song's folder name with the modes eligible for random play.
 */
namespace Lordetra.UnityBundle
{
    public class RandomMusicBundle
    {
        public string rootFileName;
        public MODE[] mode;
    }
}
