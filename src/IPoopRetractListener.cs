/// <summary>
/// Receives one callback carrying a PoopSpawner and its final PoopSegment.
/// </summary>
public interface IPoopRetractListener
{
	void FinishedRetracting(PoopSpawner poopSpawner, PoopSegment finalPoopSegment);
}
