// Replacement of the GraphDbg debugging asset: each graph keeps its last samples; since there is no
// screen to draw the graph on, every sample is printed through Debug.Log.
using System.Collections.Generic;
using UnityEngine;

public static class GraphDbg
{
    const string DefaultGraph = "Graph";
    const int DefaultCount = 100;
    static readonly Dictionary<string, List<float>> graphs = new Dictionary<string, List<float>>();

    public static void Log(float value) => Log(DefaultGraph, value, DefaultCount);

    /// <summary>Adds the value to the graph's series and keeps its last count values.</summary>
    public static void Log(string graphName, float value, int count)
    {
        if (!graphs.TryGetValue(graphName, out List<float> series)) graphs[graphName] = series = new List<float>();
        series.Add(value);
        if (series.Count > count) series.RemoveRange(0, series.Count - count);
        Debug.Log($"[GraphDbg] {graphName}: {value} ({series.Count} of {count} kept)");
    }
}
