using UnityEngine;
using TextLocalization;

/// <summary>
/// One sub-standard's id and description with question and correct-answer counts.
/// </summary>
public class SubStandardDesc
{
    public string subStandardIdType;
    public string subDescription;
    public int totalQuestions;
    public int totalGeneratedQuestions;
}
