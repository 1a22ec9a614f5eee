/*
 * Checks that an overhead component given a drop with null transformation data does not start
 * transforming, so IsCurrentlyTransforming stays false and the pet is free to transform later.
 */
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class AnimalOverheadTests : EngineTest
{
    [Fact]
    public void AnActionWithNoTransformationDataLeavesThePetFreeToTransform()
    {
        AnimalOverheadComponent overhead = new GameObject("PetBed").AddComponent<AnimalOverheadComponent>();
        TransformationComponent treat = new GameObject("Treat").AddComponent<TransformationComponent>();

        overhead.ProcessTransformation(treat, GameEnums.eActionType.DROPPED_ON, null);

        Assert.False(overhead.IsCurrentlyTransforming);
    }
}
