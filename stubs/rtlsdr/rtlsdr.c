/*
 * Stand-in for the RTL-SDR receiver's driver library (rtlsdr.dll / librtlsdr.so), for machines with
 * no USB receiver. It holds only the functions RTLSDRBridge calls.
 * - RTLSDR_STUB_DEVICES lists the receivers: "name,manufacturer,product,serial" separated by ';'.
 * - RTLSDR_STUB_IQ names the file whose bytes read_sync returns as samples.
 * - RTLSDR_STUB_LOG, when set, names a file to which close appends the receiver's final settings.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* R820T gain steps in tenths of a dB. */
static const int gains[] = { 0, 9, 14, 27, 37, 77, 87, 125, 144, 157, 166, 197, 207, 229, 254, 280, 297,
    328, 338, 364, 372, 386, 402, 421, 434, 439, 445, 480, 496 };
#define GAIN_COUNT ((int)(sizeof gains / sizeof gains[0]))

typedef struct { unsigned rate, freq; int ppm, mode, gain, reset; FILE *iq; } receiver;

unsigned rtlsdr_get_device_count(void) {
    const char *s = getenv("RTLSDR_STUB_DEVICES");
    unsigned n = 1;
    if (!s || !*s) return 0;
    for (; *s; s++) n += *s == ';';
    return n;
}

/* Copies field f (0 name, 1 manufacturer, 2 product, 3 serial) of receiver i into out. */
static int field(unsigned i, int f, char *out, size_t size) {
    const char *s = getenv("RTLSDR_STUB_DEVICES");
    size_t len;
    if (i >= rtlsdr_get_device_count()) return -1;
    for (; i > 0; i--) s = strchr(s, ';') + 1;
    for (; f > 0; f--) { s += strcspn(s, ",;"); if (*s == ',') s++; }
    len = strcspn(s, ",;");
    if (len >= size) len = size - 1;
    memcpy(out, s, len);
    out[len] = 0;
    return 0;
}

const char *rtlsdr_get_device_name(unsigned i) {
    static char name[256];
    if (field(i, 0, name, sizeof name) < 0) name[0] = 0;
    return name;
}

int rtlsdr_get_device_usb_strings(unsigned i, char *manufacturer, char *product, char *serial) {
    if (field(i, 1, manufacturer, 256) < 0) return -1;
    field(i, 2, product, 256);
    field(i, 3, serial, 256);
    return 0;
}

int rtlsdr_open(receiver **d, unsigned i) {
    *d = NULL;
    if (i >= rtlsdr_get_device_count()) return -1;
    *d = calloc(1, sizeof **d);
    return *d ? 0 : -1;
}

int rtlsdr_close(receiver *d) {
    const char *path = getenv("RTLSDR_STUB_LOG");
    FILE *log;
    if (!d) return -1;
    if (path && *path && (log = fopen(path, "a"))) {
        fprintf(log, "rate=%u freq=%u ppm=%d mode=%d gain=%d\n", d->rate, d->freq, d->ppm, d->mode, d->gain);
        fclose(log);
    }
    if (d->iq) fclose(d->iq);
    free(d);
    return 0;
}

int rtlsdr_set_sample_rate(receiver *d, unsigned rate) {
    if (rate <= 225000 || rate > 3200000 || (rate > 300000 && rate <= 900000)) return -22;
    d->rate = rate;
    return 0;
}

int rtlsdr_set_center_freq(receiver *d, unsigned freq) {
    if (freq < 24000000u || freq > 1766000000u) return -2;
    d->freq = freq;
    return 0;
}

int rtlsdr_set_freq_correction(receiver *d, int ppm) { d->ppm = ppm; return 0; }

int rtlsdr_set_tuner_gain_mode(receiver *d, int mode) { d->mode = mode; return 0; }

int rtlsdr_get_tuner_gains(receiver *d, int *out) {
    (void)d;
    if (out) memcpy(out, gains, sizeof gains);
    return GAIN_COUNT;
}

int rtlsdr_set_tuner_gain(receiver *d, int gain) {
    for (int k = 0; k < GAIN_COUNT; k++)
        if (gains[k] == gain) { d->gain = gain; return 0; }
    return -1;
}

int rtlsdr_reset_buffer(receiver *d) { d->reset = 1; return 0; }

int rtlsdr_read_sync(receiver *d, void *buf, int len, int *read) {
    const char *path = getenv("RTLSDR_STUB_IQ");
    *read = 0;
    if (!d->iq && (!path || !(d->iq = fopen(path, "rb")))) return -1;
    *read = (int)fread(buf, 1, (size_t)len, d->iq);
    return 0;
}
