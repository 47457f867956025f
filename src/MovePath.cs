/*
 * Loops the object through its waypoints with iTween: Start sends it to the first, and each
 * arrival's oncomplete callback starts PlayMagic, which hides the renderer for three seconds,
 * advances the shared index and issues the next move.
 */
using UnityEngine;
using System.Collections;
public    class MovePath : MonoBehaviour
{
    
    public Transform[] wayPoints;

    private int currentWayPoint;

    public int rate=20;
    
    void Start()
    {
        iTween.MoveTo(gameObject, iTween.Hash("position", wayPoints[currentWayPoint], "speed",0.3f, "movetopath", true,"easetype","linear", "oncomplete", "MoveToWayPoint"));
    }
    
    
    /// <summary>
    /// iTween finds this method by name through the oncomplete string, so renaming it ends the
    /// loop.
    /// </summary>
    private void MoveToWayPoint()
    {
        StartCoroutine(PlayMagic());
    }
    
    private IEnumerator PlayMagic()
    {
        // Hidden through its renderer: deactivating the object would stop this coroutine.
        GetComponent<Renderer>().enabled = false;
        yield return new WaitForSeconds(3);
        GetComponent<Renderer>().enabled = true;
        currentWayPoint++;
        // With three waypoints, index 3 exceeds Length - 1 = 2 and wraps back to 0.
        if (currentWayPoint > wayPoints.Length - 1)
        {
            currentWayPoint = 0;
        }

        iTween.MoveTo(gameObject, iTween.Hash("position", wayPoints[currentWayPoint], "speed", 0.3f, "movetopath", true,"easetype","linear", "oncomplete", "MoveToWayPoint"));
    }
    
    void OnDrawGizmos()
    {
        iTween.DrawLine(wayPoints, Color.yellow);
        iTween.DrawPath(wayPoints,Color.red);
    }
}
