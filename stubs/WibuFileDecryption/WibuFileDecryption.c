/*
 * Stand-in for the licence-protected native decryption library WibuFileDecryption64.dll (CodeMeter),
 * which part 001's WibuWrapper calls. It holds no licence and always refuses: every content or
 * extraction call decrypts nothing, returns 0 and writes the licence error into the caller's error
 * buffer; only the progress callback (un)registration succeeds. Strings are UTF-16, sizes in bytes.
 */
#include <stdint.h>

typedef void (*ProgressCallback)(int current, int total);

static const char LicenceError[] = "Error 200: Entry not found.";

/* Writes the licence error into the UTF-16 error buffer of cbError bytes, NUL-terminated. */
static void Refuse(uint16_t *error, uint32_t cbError)
{
    uint32_t i, max;
    if (error == 0 || cbError < 2)
        return;
    max = cbError / 2 - 1;
    for (i = 0; LicenceError[i] != 0 && i < max; i++)
        error[i] = (uint16_t)LicenceError[i];
    error[i] = 0;
}

int ShowContentsW(uint16_t *content, uint32_t cbContent, const uint16_t *fileName, uint32_t cbFileName,
                  const uint16_t *directory, uint32_t cbDirectory, uint16_t *error, uint32_t cbError)
{
    if (content != 0 && cbContent >= 2)
        content[0] = 0;
    Refuse(error, cbError);
    return 0;
}

int ExtractFilesDiskW(const uint16_t *archive, uint32_t cbArchive, const uint16_t *directory, uint32_t cbDirectory,
                      int overwrite, uint16_t *error, uint32_t cbError)
{
    Refuse(error, cbError);
    return 0;
}

int ExtractFilesRAMW(const uint16_t *archive, uint32_t cbArchive, uint8_t *buffer, uint32_t cbBuffer,
                     uint16_t *error, uint32_t cbError)
{
    Refuse(error, cbError);
    return 0;
}

int RegisterFunction(ProgressCallback callback)
{
    return 1;
}

int UnregisterFunction(ProgressCallback callback)
{
    return 1;
}
