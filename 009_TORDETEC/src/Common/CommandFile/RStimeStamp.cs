/*
 * Same shape as BTimeStamp: pairs an uptime value with a DateTime and keeps such pairs in one
 * static, process-wide dictionary keyed by string, with no locking here.
 */
using System.Collections.Generic;

namespace TORDETEC.Common.CommandFile
{
    public struct RTimeStamp
    {
        long resSysUpTime;
        public long RESysUpTime
        {
            get
            {
                return this.resSysUpTime;
            }
            set
            {
                this.resSysUpTime = value;
            }
        }

        System.DateTime resDateTime;
        public System.DateTime REDateTime
        {
            get
            {
                return this.resDateTime;
            }
            set
            {
                this.resDateTime = value;
            }
        }

        public RTimeStamp(long rSysUpTime, System.DateTime REDateTime)
        {
            // Zeroing the struct first makes all fields assigned, which C# requires before the
            // REDateTime setter can run on this.
            this = new RTimeStamp();
            this.resSysUpTime = rSysUpTime;
            this.REDateTime = REDateTime;
        }
    }

    public static class RETimeStamp
    {
        public static Dictionary<string, RTimeStamp> dicResTimeStamp = new Dictionary<string, RTimeStamp>();
    }
}
