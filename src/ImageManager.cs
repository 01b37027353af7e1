// Imported by standardsManager; holds no types.
namespace ImageManager
{
}
