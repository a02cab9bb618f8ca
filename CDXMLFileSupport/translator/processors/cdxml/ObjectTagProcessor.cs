/*
 * Builds one composite shape configuration from an object tag by running the inherited text
 * processing on each child element and collecting the results in child order. For auto-positioned
 * tags with an offset, whose owner has a position calculator, the position is moved from the
 * child's bounding box to a computed placement.
 */
using translator.cdxml;
using translator.graphics.shapes.builders.configurations;
using translator.utils;
using System;
using System.Collections.Generic;
using Environment = translator.Environment;

namespace translator.processors.cdxml
{
	public class ObjectTagProcessor<E> : TextProcessor<E> where E : Environment
	{
		ParsedElement objectTag;

		protected override void Cleanup()
		{
			base.Cleanup();
		}
		
		protected override void Process()
		{
			IList<IShapeBuilderConfiguration> configurations = new List<IShapeBuilderConfiguration>();
			// Saved because Element is switched to each child below; GetPosition reads the tag's
			// attributes from here.
			objectTag = Element;
			CDXMLEnvironment environment = (CDXMLEnvironment)(object)Environment;

			foreach (ParsedElement textTag in objectTag.Elements)
			{
				Element = textTag;
				Cleanup();
				base.Process();
				configurations.Add(myResultingConfiguration);
			}
			
			myResultingConfiguration = new CompositeShapeConfiguration("ObjectTag", configurations);
			((CompositeShapeConfiguration)myResultingConfiguration).ZOrder = ZOrder;
		}
		
		protected override Point GetPosition()
		{
			Point pos;
            ObjectTagCalculatingPosition calcPos = ObjectTagCalculatingPosition.GetInstance((ParsedElement)objectTag.Owner);
			if (calcPos == null) {
				pos = base.GetPosition();
			} else if (StringUtils.EqualsIgnoreCase(objectTag.GetAttribute("PositioningType"), "auto") && objectTag.HasAttribute("PositioningOffset")) {
				CDXMLEnvironment environment = (CDXMLEnvironment)(object)Environment;
				ParsedElement element = Element;

				String boundBoxStr = element.GetAttribute("BoundingBox");
				var boundBox = ParseBoundingBox(boundBoxStr, element);
				Rectangle r = boundBox;
				// Only the box width feeds the automatic placement.
				var width = r.Right - r.Left;
				var placement = calcPos.GetObjectTagPosition(width); //Get the position
				
				var pStr1 = element.GetAttribute("P");
				var pT = ParseCoords(pStr1, element);//tag position
				var p0 = new Point(placement.Left, placement.Top);//automatic position
				var p1 = new Point(r.Left, r.Top);
				
				// Example: P (10,20), placement (100,50), box corner (5,15) gives (105,55).
				pos = pT.Add(p0).Subtract(p1);
			} else {
				// Also used for manual positioning or auto without an offset.
				pos = base.GetPosition();
			}
			
			return pos;
		}
	}
}
