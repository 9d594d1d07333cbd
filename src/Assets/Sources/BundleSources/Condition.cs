/*
 * Immutable goal for one achievement level: the value to reach and its reward.
 */
namespace Lordetra.Archive
{
    public class Condition
    {
        public readonly int value;
        public readonly int reward;

        public Condition(int value, int reward)
        {
            this.value = value;
            this.reward = reward;
        }
    }
}
