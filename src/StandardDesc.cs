using UnityEngine;
using TextLocalization;

/// <summary>
/// One standard's name and description with question and correct-answer counts.
/// </summary>
public class StandardDesc
{
    public string standardName;
    public string standardDesc;
    public int totalQuestions;
    public int totalGeneratedQuestions;
}
