/*
 * An empty iOS subclass of SDKBase that adds no members.
 */
using UnityEngine;

namespace Dorrimex.SDK
{
    public class SDKiOSBase : SDKBase
    {

    }

}
