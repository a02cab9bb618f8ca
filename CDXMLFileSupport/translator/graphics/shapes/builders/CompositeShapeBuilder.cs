/*
 * Builds a CompositeShape by asking ShapeBuilderFactory for a builder for each child configuration
 * and adding every built shape in list order. Nested composite configurations are built by
 * whatever builder the factory returns for them.
 */
using translator.graphics.shapes;
using translator.graphics.shapes.builders.configurations;

namespace translator.graphics.shapes.builders
{
    public class CompositeShapeBuilder : ShapeBuilder
    {
        public CompositeShapeBuilder(IShapeBuilderConfiguration configuration)
            : base(configuration)
        {
        }

        public override Shape Build()
        {
            CompositeShape composite = new CompositeShape();
            composite.ZOrder = ((CompositeShapeConfiguration)this.Configuration).ZOrder;
            // Configurations returns a copy of the list, so this loop is not affected if children
            // are added to the configuration while it runs.
            foreach (IShapeBuilderConfiguration builderConfiguration in ((CompositeShapeConfiguration)(this.Configuration)).Configurations)
            {
                ShapeBuilder builder = ShapeBuilderFactory.Instance.GetBuilder(builderConfiguration);
                composite.AddShape(builder.Build());
            }
            // The Id is assigned after all the children are built.
            composite.Id = ((CompositeShapeConfiguration)this.Configuration).Id;

            return composite;
        }
    }
}
