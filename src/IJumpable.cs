/// <summary>
/// Contract for objects that can jump and be told on landing.
/// </summary>
public interface IJumpable
{
	void Jump();
	void NotifyLanding();
}
