/*
 * Orders ShotImgInfo items by ascending TimeStamp, so sorting with it puts the oldest shot first;
 * equal stamps compare as 0.
 */
using System.Collections.Generic;

namespace Valnotix.Business.ScriptHelper.Runner.Fast
{
    public class ShotImgComparator : IComparer<ShotImgInfo>
    {
        #region IComparer<ShotImgInfo> 成员

        public int Compare(ShotImgInfo s1, ShotImgInfo s2)
        {
            if (s1.TimeStamp == s2.TimeStamp)
                return 0;
            return s1.TimeStamp < s2.TimeStamp ? -1 : 1;
        }

        #endregion
    }
}
