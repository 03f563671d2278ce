/* Stand-in for Windows' user32 library, of which the certificate wizard imports SetFocus. No
   Windows window exists here to take the focus, so it returns 0, the answer for no window. */
int SetFocus(int hwnd)
{
    (void)hwnd;
    return 0;
}
