/*
 * Draws a grid as one continuous LineRenderer of 100 points snaking back and forth.
 */
using UnityEngine;

public class GridScript : MonoBehaviour
{
    void Awake()
    {
        LineRenderer lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.SetVertexCount(100);
        int i = 0;
        float posXHalf = 150;
        float posYHalf;
        for (; i < 20; ++i)
        {
            if (i % 2 == 1)
            {
                posXHalf *= -1f;
            }
            posYHalf = 50 - (i / 2 * 10);
            lineRenderer.SetPosition(i, new Vector3(posXHalf, posYHalf, 0f));
        }
        posYHalf = 50f;
        // The remaining 80 points trace 40 vertical lines from y = 50 to -50, at x = 150 down to
        // -240 in steps of 10.
        for (; i < 100; ++i)
        {
            if (i % 2 == 1)
            {
                posYHalf *= -1f;
            }
            posXHalf = 150 - ((i - 20) / 2 * 10);
            lineRenderer.SetPosition(i, new Vector3(posXHalf, posYHalf, 0f));
        }

    }
}
