/// <summary>
/// Enumerates character classes; COMMONER is 0 and KNIGHT is 1, so the trailing COUNT (2) equals
/// the number of real classes.
/// </summary>
public enum ClassType {
	COMMONER,
	KNIGHT,
	COUNT
}
