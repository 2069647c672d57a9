/*
 * Enumerates the game's resource kinds in four groups of three.
 */
namespace Ld31
{
	public enum Ressources
	{
		Wood,
		Stone,
		Steel,

		Grain,
		Meat,
		Spices,

		Tools,
		Toys,
		Jewels,

		Manual,
		Service,
		Specialized,
		 
	}
}
