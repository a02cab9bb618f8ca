/*
 * Groups child configurations under one id so that CompositeShapeBuilder can build them as one
 * shape. The IsFill, Color and StrokeWidth setters push a value down to every child, recursing
 * into nested composites, rather than storing it here.
 */
using System.Collections.Generic;
using translator.utils;

namespace translator.graphics.shapes.builders.configurations
{
    public class CompositeShapeConfiguration:BuilderConfiguration, IShapeBuilderConfiguration
    {
        private string myId;
        /// <summary>
        /// The constructor copies the items into this list, so the caller's collection is not
        /// shared, though the configurations inside it are.
        /// </summary>
        private List<IShapeBuilderConfiguration> myConfigurations = new List<IShapeBuilderConfiguration>();

        public CompositeShapeConfiguration(string id, ICollection<IShapeBuilderConfiguration> configurations):base("translator.graphics.shapes.builders.CompositeShape")
        {
            myId = id;
            // A null collection makes the foreach throw NullReferenceException.
            foreach (IShapeBuilderConfiguration configuration in configurations)
            {
                myConfigurations.Add(configuration);
            }
        }

        public void AddConfiguration(IShapeBuilderConfiguration configuration)
        {
            myConfigurations.Add(configuration);
        }
        public override string Id
        {
            get { return myId; }
        }

        /// <summary>
        /// The getter returns a shallow copy, so adding to the result does not change this
        /// configuration. The setter keeps the given list by reference.
        /// </summary>
        public List<IShapeBuilderConfiguration> Configurations
        {
            get { return new List<IShapeBuilderConfiguration>(myConfigurations); }
            set { myConfigurations = value; }
        }

        /// <summary>
        /// The getter reads the inherited myIsFill field, which this setter does not write. The
        /// setter changes only the children.
        /// </summary>
        public override bool IsFill
        {
            get
            {
                return myIsFill;
            }
            set
            {
                // A child that implements the interface without being a BuilderConfiguration makes
                // the cast throw InvalidCastException.
                foreach (IShapeBuilderConfiguration builderConfiguration in this.Configurations)
                {
                    if (builderConfiguration is CompositeShapeConfiguration)
                    {
                        ((CompositeShapeConfiguration)builderConfiguration).IsFill = value; 
                    }
                    else
                    {
                        ((BuilderConfiguration)builderConfiguration).IsFill = value; 
                    }
                }
            }
        }
        /// <summary>
        /// The getter returns the inherited myColor, which this setter does not assign.
        /// </summary>
        public override Color Color
        {
            get
            {
                return myColor;
            }
            set
            {
                foreach (IShapeBuilderConfiguration builderConfiguration in this.Configurations)
                {
                    if (builderConfiguration is CompositeShapeConfiguration)
                    {
                        ((CompositeShapeConfiguration)builderConfiguration).Color = value; 
                    }
                    else if(((BuilderConfiguration)builderConfiguration).Color == null)
                    {
                        ((BuilderConfiguration)builderConfiguration).Color = value; 
                    }
                }
            }
        }

        /// <summary>
        /// Only the setter is overridden, and it overwrites the stroke width of every child. The
        /// getter still comes from the base class.
        /// </summary>
        public override double StrokeWidth
        {
            set
            {
                foreach (IShapeBuilderConfiguration builderConfiguration in this.Configurations)
                {
                    if (builderConfiguration is CompositeShapeConfiguration)
                    {
                        ((CompositeShapeConfiguration)builderConfiguration).StrokeWidth = value; 
                    }
                    else
                    {
                        ((BuilderConfiguration)builderConfiguration).StrokeWidth = value; 
                    }
                }
            }
        }
    }
}
