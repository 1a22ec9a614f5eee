/// <summary>
/// Sit anchor for a floater. When a character is added, it finds the roof terrace water handler
/// once and caches it, sets the swimming outfit, makes an animal character drop held objects, and
/// then runs the base add logic. Pre-destruction clears the cached handler.
/// </summary>
public class FloaterCharacterAnimationAnchorComponent : SitCharacterAnimationAnchorComponent
{
	protected WaterHandler m_WaterHandler;
	
	public override void StartPreDestruction (bool detachGameplayDependencies = false)
	{
		base.StartPreDestruction(detachGameplayDependencies);
		this.m_WaterHandler = null;
		return;
	}
	
	protected override void OnCharacterAdded ()
	{
		if (this.m_WaterHandler == null)
		{
			Room roomById = GameServices.Instance.HouseService.GetRoomById("RoomRoofTerrace");
			if (roomById != null)
			{
				this.m_WaterHandler = roomById.GetRoomStaticObject<WaterHandler>("WaterHandler");
			}
		}
		
		this.m_ActivityOutfitType = GameEnums.eCharacterActivityOutfitType.SWIMMING;
		if (this.m_Character != null)
		{
			AnimalCharacterComponent animalCharacterComponent = this.m_Character.GetInteractiveComponent<AnimalCharacterComponent>();
			if (animalCharacterComponent != null)
			{
				this.MakeCharacterDropObjects(animalCharacterComponent);
			}
		}
		
		base.OnCharacterAdded();
		return;
	}
}
