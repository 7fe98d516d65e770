/// <summary>
/// Contract for objects that can be recycled through a single call.
/// </summary>
public interface IRecyclable
{
	void Recycle();
}
