// Lo spazio dei nomi delle proprietà dell'editor, importato dalle utility; nulla vi è chiamato.
namespace LegendEditor.Properties
{
}
