/// <summary>
/// Empty subclass; all behaviour comes from the base virtual room character controller.
/// </summary>
public class VirtualMirrorCharacterController : BaseVirtualRoomCharacterController
{
}
