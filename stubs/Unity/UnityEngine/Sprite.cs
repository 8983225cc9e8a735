// Stand-in for Unity's UnityEngine.Sprite: a blank placeholder image with a name.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }
}
