/* Stand-in for Windows' sound device API (winmm.dll), which other systems lack: a silent device.
 * It has only the waveOut calls that NAudio's WaveOutEvent makes to open, play, stop and close.
 * Each succeeds (MMSYSERR_NOERROR) and nothing is sounded; WaveOutEvent then refills its buffers
 * once per DesiredLatency, so playback moves at about real time. */
#include <stdint.h>

#define MMSYSERR_NOERROR 0

static int device;

int waveOutOpen(void **handle, uintptr_t deviceId, const void *format, uintptr_t callback,
                uintptr_t instance, uint32_t flags)
{
    *handle = &device;
    return MMSYSERR_NOERROR;
}

int waveOutPrepareHeader(void *handle, void *header, uint32_t size) { return MMSYSERR_NOERROR; }
int waveOutUnprepareHeader(void *handle, void *header, uint32_t size) { return MMSYSERR_NOERROR; }
int waveOutWrite(void *handle, void *header, uint32_t size) { return MMSYSERR_NOERROR; }
int waveOutReset(void *handle) { return MMSYSERR_NOERROR; }
int waveOutClose(void *handle) { return MMSYSERR_NOERROR; }
int waveOutPause(void *handle) { return MMSYSERR_NOERROR; }
int waveOutRestart(void *handle) { return MMSYSERR_NOERROR; }
