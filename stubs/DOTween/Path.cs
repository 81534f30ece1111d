// Stand-in for DOTween (Demigiant): path tweens (DOPath). As in DOTween, the current position is put
// in front of the waypoints when it differs from the first one, the target moves along a Catmull-Rom
// curve at a steady pace (eased over the whole length), onWaypointChange fires once for every
// waypoint reached, in order (index 0 at the start), and a speed-based path lasts length / speed.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public enum PathType { CatmullRom = 1 }

    public enum PathMode { Ignore = 0 }

    public static partial class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode)
        {
            var t = new TweenerCore<Vector3, Path, PathOptions> { target = target, duration = duration };
            t.getter = () => target.position;
            t.setter = x => target.position = x;
            t.setup = () =>
            {
                var start = t.getter();
                Vector3[] wps = path;
                if (path[0] != start)
                {
                    wps = new Vector3[path.Length + 1];
                    wps[0] = start;
                    Array.Copy(path, 0, wps, 1, path.Length);
                }
                var p = new Path(wps);
                if (t.isSpeedBased) t.duration = p.length / t.duration;
                int waypoint = -1;
                return eased =>
                {
                    float distance = eased * p.length;
                    t.setter(p.PointAt(distance));
                    int reached = eased >= 1 ? wps.Length - 1 : p.WaypointAt(distance);
                    if (reached < waypoint) waypoint = reached;
                    while (waypoint < reached)
                    {
                        waypoint++;
                        t.onWaypointChange?.Invoke(waypoint);
                    }
                };
            };
            return t;
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct PathOptions
    {
    }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    /// <summary>A Catmull-Rom curve through the waypoints (end points doubled as control points), measured by sampling.</summary>
    public class Path
    {
        const int Resolution = 10;          // samples per segment, as DOTween's default path resolution

        readonly Vector3[] wps;
        readonly float[] wpDistances;       // distance along the path at each waypoint
        readonly float[][] sampleDistances; // per segment: distance from the segment start at each sample
        internal readonly float length;

        internal Path(Vector3[] wps)
        {
            this.wps = wps;
            wpDistances = new float[wps.Length];
            sampleDistances = new float[Math.Max(0, wps.Length - 1)][];
            for (int i = 0; i < wps.Length - 1; i++)
            {
                var samples = new float[Resolution + 1];
                var prev = wps[i];
                for (int k = 1; k <= Resolution; k++)
                {
                    var point = Point(i, (float)k / Resolution);
                    samples[k] = samples[k - 1] + Vector3.Distance(prev, point);
                    prev = point;
                }
                sampleDistances[i] = samples;
                wpDistances[i + 1] = wpDistances[i] + samples[Resolution];
            }
            length = wpDistances[wps.Length - 1];
        }

        Vector3 Point(int segment, float u)
        {
            var p0 = wps[Math.Max(segment - 1, 0)];
            var p1 = wps[segment];
            var p2 = wps[segment + 1];
            var p3 = wps[Math.Min(segment + 2, wps.Length - 1)];
            float u2 = u * u, u3 = u2 * u;
            return 0.5f * (2 * p1 + (p2 - p0) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * u2 + (3 * p1 - p0 - 3 * p2 + p3) * u3);
        }

        /// <summary>The last waypoint reached at this distance along the path.</summary>
        internal int WaypointAt(float distance)
        {
            int index = 0;
            for (int i = 1; i < wps.Length; i++)
                if (wpDistances[i] <= distance) index = i;
            return index;
        }

        internal Vector3 PointAt(float distance)
        {
            if (wps.Length == 1) return wps[0];
            int segment = Math.Min(WaypointAt(distance), wps.Length - 2);
            float d = distance - wpDistances[segment];
            var samples = sampleDistances[segment];
            for (int k = 1; k <= Resolution; k++)
            {
                if (d <= samples[k] || k == Resolution)
                {
                    float span = samples[k] - samples[k - 1];
                    float f = span > 0 ? Mathf.Clamp01((d - samples[k - 1]) / span) : 1;
                    return Point(segment, (k - 1 + f) / Resolution);
                }
            }
            return wps[wps.Length - 1];
        }
    }
}
