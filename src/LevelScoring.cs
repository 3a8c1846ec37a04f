/*
 * Prices ground edits. Start caches the Ground mesh's vertices as a baseline and shows a zero
 * total. CalculateSpent sums each vertex's vertical shift since then, scaled and rounded per
 * vertex, into spent and the on-screen text. Start must run before CalculateSpent.
 */
using UnityEngine;
using TMPro;

public class LevelScoring : MonoBehaviour
{
    public int budget;
    public int spent;
    public int costPerMove;

    private TextMeshProUGUI scoreDisplay;
    Mesh ground;
    Vector3[] startPositions;
    public float distanceCostMultiplier;

    void Start()
    {
        scoreDisplay = GameObject.Find("UICanvas").transform.GetChild(0).GetComponent<TextMeshProUGUI>();

        UpdateScoreDisplay(0);

        // MeshFilter.mesh gives this object its own mesh instance, and vertices returns a copy, so
        // later edits leave startPositions unchanged.
        ground = GameObject.Find("Ground").GetComponent<MeshFilter>().mesh;
        startPositions = ground.vertices;
    }

    void UpdateScoreDisplay(float totalDist)
    {
        scoreDisplay.text = "Budget $" + budget + "\nSpent $" + totalDist;
    }

    public void CalculateSpent()
    {
        float totalDist = 0;
        for (int i = 0; i < ground.vertexCount; i++)
        {
            Vector3 ver = ground.vertices[i];
            Vector3 startVer = startPositions[i];
            float dist = Mathf.Abs(ver.y - startVer.y);
            // Each vertex is rounded on its own. With a multiplier of 10, two shifts of 0.04 each
            // add 0, instead of the 1 that their combined 0.8 would round to.
            totalDist += Mathf.Round(dist * distanceCostMultiplier);
        }

        spent = Mathf.RoundToInt(totalDist);
        UpdateScoreDisplay(totalDist);
    }
}
