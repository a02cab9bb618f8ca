/*
 * Singleton that turns a builder configuration into a ShapeBuilder. GetBuilder derives a class
 * name from the configuration's BuilderId and creates that type by reflection, passing the
 * configuration to its constructor. Failures are reported on standard error and give a null
 * builder.
 */
using System;
using System.Collections.Generic;
using translator.graphics.shapes.builders;
using translator.graphics.shapes.builders.configurations;
using translator.utils;

namespace translator.graphics.shapes {
	public sealed class ShapeBuilderFactory {

		private static ShapeBuilderFactory theInstance;

		private Dictionary<string, string> myBuilders = new();

		private ShapeBuilderFactory() {
		}

		/// <summary>
		/// Runs once before the type is first used; the single instance is created before the
		/// registrations so AddBuilder has a target. A duplicate id here would make Dictionary.Add
		/// throw, surfacing as a TypeInitializationException.
		/// </summary>
		static ShapeBuilderFactory() {
			theInstance = new ShapeBuilderFactory();
			theInstance.AddBuilder(typeof(translator.graphics.shapes.builders.CircleBuilder).FullName, typeof(translator.graphics.shapes.builders.CircleBuilder));
			theInstance.AddBuilder(typeof(translator.graphics.shapes.builders.EllipseBuilder).FullName, typeof(translator.graphics.shapes.builders.EllipseBuilder));
			theInstance.AddBuilder(typeof(translator.graphics.shapes.builders.SegmentBuilder).FullName, typeof(translator.graphics.shapes.builders.SegmentBuilder));
			theInstance.AddBuilder(typeof(translator.graphics.shapes.builders.ArcBuilder).FullName, typeof(translator.graphics.shapes.builders.ArcBuilder));
			theInstance.AddBuilder(typeof(translator.graphics.shapes.builders.QuadraticCurveBuilder).FullName, typeof(translator.graphics.shapes.builders.QuadraticCurveBuilder));
			theInstance.AddBuilder(typeof(translator.graphics.shapes.builders.CubicCurveBuilder).FullName, typeof(translator.graphics.shapes.builders.CubicCurveBuilder));
			theInstance.AddBuilder("translator.graphics.shapes.builders.CompositeShape", typeof(translator.graphics.shapes.builders.CompositeShapeBuilder));
			theInstance.AddBuilder(typeof(translator.graphics.shapes.builders.SplineBuilder).FullName, typeof(translator.graphics.shapes.builders.SplineBuilder));
			theInstance.AddBuilder(typeof(translator.graphics.shapes.builders.RectangleBuilder).FullName, typeof(translator.graphics.shapes.builders.RectangleBuilder));
			theInstance.AddBuilder(typeof(translator.graphics.shapes.builders.TextBuilder).FullName, typeof(translator.graphics.shapes.builders.TextBuilder));
			theInstance.AddBuilder(typeof(translator.graphics.shapes.builders.ImageBuilder).FullName, typeof(translator.graphics.shapes.builders.ImageBuilder));
		}

		public ShapeBuilder GetBuilder(IShapeBuilderConfiguration configuration) {
			ShapeBuilder shapeBuilder = null;
			try {
				Object[] arguments = new Object[] { configuration };
				string className = "";
				// The test is case-sensitive, so the namespace segment "builders" does not match:
				// "translator.graphics.shapes.builders.Circle" becomes
				// "translator.graphics.shapes.builders.CircleBuilder", while an id already
				// containing "Builder" is used unchanged.
				if (configuration.BuilderId.Contains("Builder")) {
					className = configuration.BuilderId;
				} else {
					className = String.Format("{0}{1}", configuration.BuilderId, "Builder");
				}
				// Type.GetType with a name lacking an assembly searches only the calling assembly
				// and the core library; the builder type needs a public constructor taking the
				// configuration.
				shapeBuilder = (ShapeBuilder)Activator.CreateInstance(Type.GetType(className), arguments);
			} catch (Exception exception) {
				ExceptionUtils.WriteStackTrace(exception, Console.Error);
			}
			return shapeBuilder;
		}

		public void AddBuilder(String id, Type builder) {
			// Dictionary.Add throws ArgumentException if the id is already present.
			myBuilders.Add(id, myBuilders.ToString());
		}

		public static ShapeBuilderFactory Instance {
			get {
				return theInstance;
			}
		}
	}
}
