/// <summary>
/// Operator of a compare-card equation; MiniGameCompare stores the value as an int, where 1 shows "+".
/// </summary>
public enum e_OperatorType
{
	NONE = 0,
	PLUS = 1,
	MINUS = 2,
};
