/// <summary>
/// A/B test group; ABTestManager casts Random.Range(0, 2) to it, so A = 0 and B = 1.
/// </summary>
public enum ABType
{
	A,
	B
}
