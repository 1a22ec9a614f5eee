/// <summary>
/// One group of source textures an AlriLixAtlasBuilder packs together.
/// </summary>
[System.Serializable]
public class AlriLixAtlasBuilderTextureListContainer
{
}
