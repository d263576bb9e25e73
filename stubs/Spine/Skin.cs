// Stand-in for the Spine runtime's Spine.Skin (not its code): a named skin with no attachments.
namespace Spine
{
    public class Skin
    {
        public string Name { get; }

        public Skin(string name) { Name = name; }
    }
}
