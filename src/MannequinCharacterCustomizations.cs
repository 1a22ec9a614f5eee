/// <summary>
/// Subclass of CharacterCustomizations that adds nothing and keeps all base behaviour.
/// </summary>
public class MannequinCharacterCustomizations : CharacterCustomizations
{
    // Empty
}
