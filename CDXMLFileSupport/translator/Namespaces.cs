// Namespaces that the sources name in using directives and that hold no type of their own.
namespace translator.utils.reaction { }
namespace translator.engine { }
namespace translator.grammar { }
namespace translator.commands { }
namespace translator.configuration { }
namespace translator.Environments.AbstractGraphicsEnvironment { }
namespace translator.processors.DrawingElementGreatShapeBuilders { }
namespace translator.parsers { }
namespace translator.graphics.shapes.transformations { }
namespace translator.utils.items { }
namespace translator.logging { }
namespace translator.core { }
namespace CDXMLFileSupport.libs { }
