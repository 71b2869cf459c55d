/*
 * Guides the player along a route between NavPoints using an arrow attached to the main camera.
 * StartTracking joins PathFounder paths between successive waypoints and registers OnReachedPoint
 * on all NavPoints. Each reached point either trims the route or, if it lies off the route,
 * triggers a reroute to the same destination, and the arrow then retargets the first remaining
 * point. Reaching the final point calls EndTracking, which destroys the arrow and marker and
 * unregisters the callbacks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class NavigationController : Singleton<NavigationController> 
{
    private NavPoint[] navPoints;

    [SerializeField]
    private GameObject markerPrefab;

    [SerializeField]
    private GameObject arrowPrefab;

    public NavPoint[] debugPath;

    private GameObject currentMarker;
    private GameObject arrow;

    private PathFounder pathFounder = new PathFounder();

    public List<NavPoint> currentPath = new List<NavPoint>();

    public List<NavPoint> debugPathPoints = new List<NavPoint>();

    private void Awake()
	{
        // Only child NavPoints are gathered here; Start builds the graph from them.
        navPoints = GetComponentsInChildren<NavPoint>();
    }


	private void Start()
	{
        pathFounder.RefreshGraph(navPoints);
    }

    public void StartTrackingFree(Transform startPoint, Transform finishPoint)
    {
        List<NavPoint> list = new List<NavPoint>();
        // Free transforms are snapped to their nearest NavPoint before routing.
        list.Add(GetNearPoint(startPoint));
        list.Add(GetNearPoint(finishPoint));
        StartTracking(list);
    }

    public void StartTrackingFree(List<Transform> pathFreePoints)
    {
        List<NavPoint> list = new List<NavPoint>();

        foreach (Transform point in pathFreePoints)
        {
            list.Add(GetNearPoint(point));
        }
        StartTracking(list);
    }

    public void StartTracking(List<NavPoint> pathPoints)
    {
        // Reloads every NavPoint in the scene, not just the children, and rebuilds the graph
        // before routing.
        navPoints = FindObjectsOfType<NavPoint>();
        pathFounder.RefreshGraph(navPoints);

        currentPath = new List<NavPoint>();

        // With fewer than two points this loop adds nothing, and the path stays empty.
        for (int i = 1; i < pathPoints.Count; i++)
        {
            List<NavPoint> pathPart;
            pathFounder.FoundPath(pathPoints[i - 1], pathPoints[i], out pathPart);
            // If any leg has no path, the whole route is dropped.
            if (pathPart == null)
            {
                currentPath = null;
                break;
            }
            // Every leg except the last drops its final point, because that point starts the next
            // leg. For example, legs [A,B,C] and [C,D,E] join into [A,B,C,D,E].
            currentPath.AddRange(pathPart.GetRange(0, pathPart.Count - (i == pathPoints.Count - 1 ? 0 : 1)));
        }

        if (currentPath == null)
        {
            Debug.LogError("Navigation tracking not avaliable! Read debug logs for more info.");
            EndTracking();
            return;
        }

        foreach (var navPoint in navPoints)
        {
            // Reached events fire only for objects tagged Player.
            navPoint.SetPlayerReachedFunction(OnReachedPoint, "Player");
        }

        UpdateHelper();
        UpdateArrow();
    }

    public void EndTracking()
    {
        // currentPath is null after a tracking that found no route.
        if (currentMarker != null)
            DestroyObject(currentMarker);

        if (arrow != null)
            DestroyObject(arrow);

        currentPath?.Clear();

        foreach (NavPoint navPoint in navPoints)
        {
            navPoint.ClearReachedFunction();
        }
    }

    private void UpdateHelper()
    {
    }

    private void UpdateArrow()
    {
        if (arrow == null)
        {
            arrow = Instantiate(arrowPrefab);
            // Passing false keeps the prefab's local pose relative to the camera.
            arrow.transform.SetParent(Camera.main.transform, false);
        }

        if (arrow != null)
            if (currentPath != null && currentPath.Count > 0)
                arrow.GetComponent<NavigationArrow>().UpdateTarget(currentPath[0].transform);
    }

    private void OnReachedPoint(NavPoint point)
    {
        // Если в данную точку привели несколько дорог, то будет вызываться 2 раза event.
        // Не знаю можно ли это как-то пофиксить. В данном случае 2-ой раз функция вызывается, когда уже играок на новом пути,
        // но в старом списке все еще есть эта точка, поэтому newPath будет содержать весь старый путь.
        if (point == currentPath.Last())
        {
            Debug.Log("Reached to destination point! End tracking.");
            EndTracking();
            return;
        }
        // An index of -1 means the player reached a point off the route, so a new path is found
        // from there to the same destination.
        int reachedIndex = currentPath.FindIndex(navPoint => navPoint == point);
        if (reachedIndex == -1)
        {
            List<NavPoint> newPath;
            pathFounder.FoundPath(point, currentPath.Last(), out newPath);
            if (newPath != null)
            {
                currentPath = newPath;
                // The first point of the new path is the one just reached. If no path is found,
                // the old route is kept.
                currentPath.RemoveAt(0);
            }
        }
        else if (currentPath.Count > 1)
        {
            // Drops the reached point and everything before it. For example, reaching P2 in
            // [P1,P2,P3,P4] leaves [P3,P4].
            currentPath.RemoveRange(0, reachedIndex + 1);
        }

        UpdateHelper();
        UpdateArrow();
    }

    /// <summary>
    /// A linear scan in which ties keep the earlier point; it returns null when there are no
    /// navPoints.
    /// </summary>
    private NavPoint GetNearPoint(Transform currentTransform)
    {
        NavPoint nearestPoint = null;
        float dis = float.MaxValue;
        foreach (NavPoint navPoint in navPoints)
        {
            float centralDis = Vector3.Distance(currentTransform.position, navPoint.transform.position);
            if (centralDis < dis)
            {
                dis = centralDis;
                nearestPoint = navPoint;
            }
        }
        return nearestPoint;
    }
}
