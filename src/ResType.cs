/// <summary>
/// Kind of a resource that ResourceManager loads. It decides the cache key (gameObject adds
/// "_gameObject"), the file name (png, png_pre and rely add "_png") and how a loaded file is kept
/// (json is parsed). The numbers are the type codes of ResourceManager.GetResource(name, type):
/// 0 gameObject, 1 json, 2 png, 4 mp3; 5 is ResourcePreloader's code for excel.
/// </summary>
public enum ResType
{
	gameObject = 0,
	json = 1,
	png = 2,
	mp3 = 4,
	excel = 5,
	NGUI,
	UI,
	png_pre,
	rely,
	share,
}
