namespace DALDARA.Data.Entities.Graph
{
	public enum GraphForms
	{
		Editor,
		File
	}
}
