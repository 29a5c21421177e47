/// <summary>
/// Enumerates two block kinds, drink and model, with drink as zero.
/// </summary>
public enum BlockType
{
	drink,
	model,
}
