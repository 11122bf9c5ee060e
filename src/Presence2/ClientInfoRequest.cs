/*
 * Builds the authorized profile request, which always carries the device unique ID. The second
 * constructor adds the user ID and then either a department code, or an EP ID with a value picked
 * from the server URL.
 */
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.Utility;
using evlaVo.Messenger.Utility.Log;

using System;
using evlaVo.Messenger.SquareApi.Enumeration;

namespace Presence2
{
    internal class ClientInfoRequest : AuthorizedRequest
    {
        public ClientInfoRequest()
        {
            pathSuffix = "Method/Profile/GetProfile";
            body["a5b14acf2bf270c4dab0e0841fb21494"] = evlaVo.Messenger.SquareApi.InfoStore.SystemInfoStore.DeviceUniqueID;
        }

        /// <summary>
        /// This chains to the parameterless constructor first, so the path and device ID are set
        /// before the user fields are added.
        /// </summary>
        public ClientInfoRequest(string userId, string deptCode, string epId, string serverUrl)
            :
            this()
        {
            body["bce88dc3711126b12a7898d6200dbe8c"] = userId;

            if (string.IsNullOrEmpty(deptCode) == true)
            {
                AppLog.Info("DeptCode is null");
                // The body stores the literal name of the key added on the next line: u_epId here,
                // or u_deptCd in the other branch.
                body["5dbae1f6c73378ff8ca3188adbab2bc9"] = "u_epId";
                body["u_epId"] = epId;
                string pId;
                // An empty URL gets the default value. "interoplab" and "showcase" are checked
                // before "stg", so a URL containing both "showcase" and "stg" gets "showcase".
                if (string.IsNullOrEmpty(serverUrl))
                {
                    pId = "Profile.GetProfile.Param.Value.Href";
                }

                else if (serverUrl.Contains("interoplab") || serverUrl.Contains("showcase"))
                {
                    pId = "showcase";
                }
                else if (serverUrl.Contains("stg"))
                {
                    pId = "Profile.GetProfile.Param.Value.Href.stg";
                }
                else
                {
                    pId = "Profile.GetProfile.Param.Value.Href";
                }
                body["u_pId"] = pId;
            }
            else
            {
                AppLog.Info("DeptCode is not null");
                body["5dbae1f6c73378ff8ca3188adbab2bc9"] = "u_deptCd";
                body["u_deptCd"] = deptCode;
            }
        }
    }
}
