/*
 * A cursor that hides itself for pointers from a RedirectInput source and otherwise acts like
 * PointerCursor.
 */
using TouchScript.Behaviors.Cursors;
using TouchScript.Pointers;

namespace TouchScript.Examples.Cube
{
    public class CustomPointerProxy : PointerCursor
    {
        protected override void updateOnce(IPointer pointer)
        {
            if (pointer.InputSource is RedirectInput) Hide();
            base.updateOnce(pointer);
        }
    }
}
