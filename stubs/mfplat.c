/* Stand-in for Windows Media Foundation (mfplat.dll), which other systems lack: only MFStartup and
 * MFShutdown, both succeeding (S_OK), so that NAudio's MediaFoundationApi.Startup lets a WAV export
 * go on. MP3 and M4A encoding needs Media Foundation's encoders, which are not here. */
#define S_OK 0

int MFStartup(unsigned long version, unsigned long flags) { return S_OK; }
int MFShutdown(void) { return S_OK; }
