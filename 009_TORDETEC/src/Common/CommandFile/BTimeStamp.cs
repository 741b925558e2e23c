/*
 * Pairs an uptime value with a DateTime and keeps such pairs in one static, process-wide
 * dictionary keyed by string, which nothing here locks.
 */
using System.Collections.Generic;

namespace TORDETEC.Common.CommandFile
{
    public struct BTimeStamp
    {
        long bKSysUpTime;
        public long BKSysUpTime
        {
            get
            {
                return this.bKSysUpTime;
            }
            set
            {
                this.bKSysUpTime = value;
            }
        }

        System.DateTime bKDateTime;
        public System.DateTime BKDateTime
        {
            get
            {
                return this.bKDateTime;
            }
            set
            {
                this.bKDateTime = value;
            }
        }

        public BTimeStamp(long bKSysUpTime, System.DateTime BKDateTime)
        {
            // Assigning a zeroed struct first makes every field definitely assigned, which C#
            // requires before the BKDateTime property setter can be called on this.
            this = new BTimeStamp();
            this.bKSysUpTime = bKSysUpTime;
            this.BKDateTime = BKDateTime;
        }
    }

    public static class BKTimeStamp
    {
        public static Dictionary<string, BTimeStamp> dicBkTimeStamp = new Dictionary<string, BTimeStamp>();
    }
}
