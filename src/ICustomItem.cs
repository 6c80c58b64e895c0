/*
 * What a screen needs of a catalogue item: its id, category and icon name.
 */
using CommonBaseItem;

public interface ICustomItem
{
	int GetId();
	CustomizationItemTypes GetCustomType();
	string GetIconUIName();
}
