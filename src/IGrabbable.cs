/// <summary>
/// Lets an object be grabbed and released, each receiving the PoopGrabber involved.
/// </summary>
public interface IGrabbable
{
	void GetGrabbed(PoopGrabber grabber);
	void ReleaseGrab(PoopGrabber grabber);
}
