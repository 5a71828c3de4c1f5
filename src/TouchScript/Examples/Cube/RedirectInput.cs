using TouchScript.InputSources;

namespace TouchScript.Examples.Cube
{
    /// <summary>
    /// The input source whose pointers LayerDelegate sends only to the render-texture layer.
    /// </summary>
    public class RedirectInput : InputSource
    {
    }
}
