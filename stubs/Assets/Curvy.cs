// Small working replacement for the Curvy splines asset, written from the scripts that call it:
// a spline is the polyline through its child control points, and walkers move along it by
// distance, wrap or stop at the ends, and change spline at connected control points.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum CurvyClamping { Clamp, Loop }

public class CurvySpline : MonoBehaviour
{
    public bool Closed;
    public bool IsInitialized;

    void Start()
    {
        IsInitialized = true;
    }

    // The child segments, in order.
    public List<CurvySplineSegment> ControlPoints
    {
        get
        {
            List<CurvySplineSegment> points = new List<CurvySplineSegment>();
            foreach (Transform child in transform)
                if (child.GetComponent<CurvySplineSegment>())
                    points.Add(child.GetComponent<CurvySplineSegment>());
            return points;
        }
    }

    public float Length
    {
        get
        {
            float length = 0;
            List<CurvySplineSegment> points = ControlPoints;
            for (int i = 1; i < points.Count; i++)
                length += Vector3.Distance(points[i - 1].transform.position, points[i].transform.position);
            if (Closed && points.Count > 1)
                length += Vector3.Distance(points[points.Count - 1].transform.position, points[0].transform.position);
            return length;
        }
    }

    // The share of the length at that distance.
    public float DistanceToTF(float distance)
    {
        float length = Length;
        return length > 0 ? Mathf.Clamp01(distance / length) : 0;
    }

    // How far along the spline a control point stands.
    public float DistanceOf(CurvySplineSegment point)
    {
        float distance = 0;
        List<CurvySplineSegment> points = ControlPoints;
        for (int i = 1; i < points.Count && points[i - 1] != point; i++)
            distance += Vector3.Distance(points[i - 1].transform.position, points[i].transform.position);
        return distance;
    }

    // Position and heading at a distance along the polyline.
    public Vector3 Interpolate(float distance, out Vector3 tangent)
    {
        List<CurvySplineSegment> points = ControlPoints;
        if (Closed && points.Count > 1)
            points.Add(points[0]);
        tangent = Vector3.forward;
        if (points.Count == 0)
            return transform.position;
        for (int i = 1; i < points.Count; i++)
        {
            Vector3 a = points[i - 1].transform.position, b = points[i].transform.position;
            float segment = Vector3.Distance(a, b);
            if (segment > 0)
                tangent = (b - a) / segment;
            if (distance <= segment || i == points.Count - 1)
                return segment > 0 ? a + tangent * Mathf.Clamp(distance, 0, segment) : a;
            distance -= segment;
        }
        return points[0].transform.position;
    }
}

public class CurvySplineSegment : MonoBehaviour
{
    // The control point of another spline that this one leads into.
    public CurvySplineSegment Connection;

    public CurvySpline Spline { get { return transform.parent ? transform.parent.GetComponent<CurvySpline>() : null; } }

    // Every control point linked with this one, from either side.
    public List<CurvySplineSegment> GetAllConnections()
    {
        List<CurvySplineSegment> links = new List<CurvySplineSegment>();
        if (Connection)
            links.Add(Connection);
        foreach (GameObject go in Host.objects)
        {
            CurvySplineSegment other = go.GetComponent<CurvySplineSegment>();
            if (other && other.Connection == this && !links.Contains(other))
                links.Add(other);
        }
        return links;
    }
}

public class SplineWalkerDistance : MonoBehaviour
{
    public CurvySpline Spline;
    public float Speed;
    public float Distance;
    public CurvyClamping Clamping = CurvyClamping.Clamp;
    // Tags of the splines to follow at a connection, separated by spaces or commas.
    public string AdditionalTags = "";

    void Update()
    {
        if (!Spline)
            return;
        float from = Distance;
        Distance += Speed * Time.deltaTime;
        FollowConnections(from);
        float length = Spline.Length;
        if (Clamping == CurvyClamping.Loop && length > 0)
            Distance = ((Distance % length) + length) % length;
        else
            Distance = Mathf.Clamp(Distance, 0, length);
        Vector3 tangent;
        transform.position = Spline.Interpolate(Distance, out tangent);
        transform.rotation = Quaternion.LookRotation(tangent);
    }

    void FollowConnections(float from)
    {
        string[] tags = AdditionalTags.Split(new[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
        if (Array.IndexOf(tags, Spline.tag) >= 0)
            return;
        foreach (CurvySplineSegment point in Spline.ControlPoints)
        {
            float at = Spline.DistanceOf(point);
            bool passed = (from < at && Distance >= at) || (from > at && Distance <= at);
            if (!passed)
                continue;
            foreach (CurvySplineSegment other in point.GetAllConnections())
            {
                CurvySpline next = other.Spline;
                float onNext = next ? next.DistanceOf(other) + Distance - at : -1;
                if (next && next != Spline && Array.IndexOf(tags, next.tag) >= 0 && (next.Closed || (onNext >= 0 && onNext <= next.Length)))
                {
                    Spline = next;
                    Distance = onNext;
                    return;
                }
            }
        }
    }
}

public class SplineWalkerCon : SplineWalkerDistance { }

public class SplinePathMeshBuilder : MonoBehaviour
{
    public float CapWidth;

    // Rebuilds the track mesh; with nothing drawn there is nothing to build.
    public void Refresh() { }
}
