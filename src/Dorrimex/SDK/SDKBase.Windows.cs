/*
 * An empty Windows subclass of SDKBase that adds no members.
 */
using UnityEngine;

namespace Dorrimex.SDK
{
    public class SDKWindowsBase : SDKBase
    {

    }

}
