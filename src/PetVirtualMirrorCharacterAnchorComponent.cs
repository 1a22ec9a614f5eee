/*
 * Virtual mirror anchor that sends characters to the pet mirror scene.
 */
using UnityEngine;

public class PetVirtualMirrorCharacterAnchorComponent : VirtualMirrorCharacterAnchorComponent
{
    protected override string SceneAction  { get { return "GO_TO_PET_VIRTUAL_MIRROR";  } }
}
