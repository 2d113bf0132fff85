/* Stand-in for the user32.dll caret calls of PolimniaRounded.CaretTextBox (CreateCaret, DestroyCaret,
   SetCaretBlinkTime, SetCaretPos, ShowCaret, HideCaret). Under Mono the text box draws its own caret, so each call
   only answers that it succeeded, as user32 does for a window that has the focus. */
#include <stdint.h>

int CreateCaret(void *window, void *bitmap, int width, int height) { return 1; }
int64_t DestroyCaret(void) { return 1; }
int64_t SetCaretBlinkTime(int64_t milliseconds) { return 1; }
int64_t SetCaretPos(int64_t x, int64_t y) { return 1; }
int ShowCaret(void *window) { return 1; }
int64_t HideCaret(void *window) { return 1; }
