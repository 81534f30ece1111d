/*
 * An empty editor subclass of SDKBase that adds no members.
 */
using UnityEngine;
using UnityEngine.Purchasing;

namespace Dorrimex.SDK
{
    public class SDKEditorBase : SDKBase
    {

    }


}
