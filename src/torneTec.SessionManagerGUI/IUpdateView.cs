/*
 * Declares an internal contract for views exposing one parameterless, result-less Update call.
 */
namespace torneTec.SessionManagerGUI {
    interface IUpdateView {
        void Update();
    }
}
