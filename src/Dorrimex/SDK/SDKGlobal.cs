/*
 * Holds one shared, assignable default package name for the SDK.
 */
using UnityEngine;

namespace Dorrimex.SDK
{
    public static class SDKGlobal
    {
        public static string DefaultSDKPackageName = "com.Dorrimex.SDK.SDKManager";
    }

}
