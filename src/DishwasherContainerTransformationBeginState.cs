/// <summary>
/// Runs the base begin, which zeroes progress, then ends immediately.
/// </summary>
public class DishwasherContainerTransformationBeginState : ContainerTransformationBeginState

{

    public override void OnBegin()

    {

        base.OnBegin();

        this.m_IsDone = true;

    }

}
