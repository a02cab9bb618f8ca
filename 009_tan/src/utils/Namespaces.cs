// Namespaces that the sources name in using directives and that hold no type of their own.
namespace translator.utils.reaction { }
