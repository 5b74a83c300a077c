namespace PeldaTia.Framework.Data
{
	/// <summary>
	/// An entry of a profile database: its id and name.
	/// </summary>
	public interface IEntityProfile
	{
		int Id { get; }

		string Name { get; }
	}
}
