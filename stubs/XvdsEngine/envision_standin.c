/*
 * Stand-in for libenvision, the native library the app loads before it registers its services.
 * The app calls nothing in it; it only has to load.
 */
int envision_loaded(void)
{
    return 1;
}
