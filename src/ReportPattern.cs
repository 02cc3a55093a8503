/*
 * One pattern's description with counts of its questions and of its correctly answered ones.
 */
using UnityEngine;
using TextLocalization;

public class ReportPattern
{
    public string patternId;
    public string description;
    public int worldId;
    public int correctCount;
    public int totalCount;
}
