/*
 * A transformation component for vases that holds a serialized link to the vase interface loader.
 */
using UnityEngine;


public class VaseTransformationComponent : TransformationComponent
{

    [SerializeField]
    protected VaseInterfaceLoaderComponent m_VaseInterfaceLoaderComponent;

    private StackableComponent m_StackComponent;

    private void HandleInterfaceOpened()
    {
    }
}
