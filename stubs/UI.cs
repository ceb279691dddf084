// Stand-in for the engine's UI (UnityEngine.UI): texts, buttons, an input field and an image, drawn by
// nobody. A button or field calls the method the inspector would have wired, by name.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = string.Empty;
    }

    public class Image : Component
    {
        public Color color;
    }

    public class Button : Component
    {
        public Component target;
        public string method;
        public string argument;

        public void Click()
        {
            this.target.GetType().GetMethod(this.method).Invoke(this.target, new object[] { this.argument });
        }
    }

    public class InputField : Component
    {
        public Component target;
        public string method;
        private string value = string.Empty;

        public string text
        {
            get { return this.value; }
            set
            {
                var changed = this.value != value;
                this.value = value;
                if (changed && this.method != null)
                {
                    this.target.GetType().GetMethod(this.method).Invoke(this.target, null);
                }
            }
        }
    }
}
