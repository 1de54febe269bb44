/// <summary>
/// Told by TouchController when a lane key goes down or up.
/// </summary>
public interface TouchControllerDelegate
{
	void OnChangedKey(int index, bool isDown);
}
