/*
 * Last song, mode and category chosen, with the category defaulting to All.
 */
using System;

namespace Lordetra.UserRecord
{
    [Serializable]
    public class LastSelectedMusic
    {
        public string musicName;
        public MODE mode;
        public NORMAL_CATEGORY category = NORMAL_CATEGORY.All;
    }
}
