/*
 * An abstract base for the function classes. Its private domain and range arrays stay null after
 * this constructor.
 */
namespace Functions
{
	internal abstract partial class GeometryBase
	{
		protected GeometryBase()
		{
		}

		private double[] domain;

		private double[] range;
	}
}
