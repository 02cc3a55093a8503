/*
 * Holds one parsed operand term: its integer value and whether it is shown as a numeral or a
 * picture.
 */
using UnityEngine;

public class EquationPart{
	public bool isNumerical;
	public bool isPictorial;
	public int iValue;
}
