using translator.graphics.shapes.builders.configurations;

namespace translator.graphics.shapes.builders
{
	/// <summary>
	/// Builds a shape when given a set of configurations.
	/// </summary>
	/// <see cref="translator.graphics.shapes.builders.configurations.IShapeBuilderConfiguration"/>
	public abstract class ShapeBuilder
	{
        protected IShapeBuilderConfiguration myConfiguration;
 

        public ShapeBuilder(IShapeBuilderConfiguration configuration)
        {
            myConfiguration = configuration;
        }
		/// <summary>
		/// Builds a new shape.
		/// </summary>
		/// <returns>builded shape.</returns>
        public abstract Shape Build();

        /// <summary>
        /// Subclasses cast this to their own configuration type inside Build, so a replacement must
        /// be of that type or Build throws.
        /// </summary>
        public IShapeBuilderConfiguration Configuration
        {
            get { return myConfiguration; }
            set { myConfiguration = value; }
        }
    }
}
