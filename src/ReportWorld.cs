using UnityEngine;
using TextLocalization;

/// <summary>
/// One world's title with its question total and correctly answered count.
/// </summary>
public class ReportWorld
{
    public string worldTitle;
    public int worldId;
    public int correctCount;
    public int totalCount;
}
