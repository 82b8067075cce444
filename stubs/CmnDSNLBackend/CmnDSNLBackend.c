/* Stand-in for the FlexNet client library CmnDSNLBackendx86.dll (a licence server's client): it is imported by
   ordinal (#1 create, #2 destroy, #3 initialize, #6 probably valid, #8 last error), so the functions are exported
   under those names. No licence is ever valid: a licence file (.dat/.lic) that can't be read gives
   LM_CANNOT_CONNECT_LICENSE_SERVER (-15), one that names a SERVER gives LM_SERVER_DOWN (-96, no server answers
   here), any other no licence (-1); the last error says why. */
#include <stdio.h>
#include <string.h>

#define MAX_OBJECTS 256
#define LM_CANNOT_CONNECT_LICENSE_SERVER (-15)
#define LM_SERVER_DOWN (-96)
#define LM_NO_LICENSE (-1)

typedef struct
{
    int used;
    char name[256];
    char version[64];
    char location[1024];
    char error[1536];
} nl_object;

static nl_object objects[MAX_OBJECTS];

static nl_object *find(int cookie)
{
    return cookie > 0 && cookie <= MAX_OBJECTS && objects[cookie - 1].used ? &objects[cookie - 1] : NULL;
}

int nl_create(void) __asm__("\"#1\"");
int nl_create(void)
{
    for (int i = 0; i < MAX_OBJECTS; i++)
    {
        if (!objects[i].used)
        {
            memset(&objects[i], 0, sizeof(nl_object));
            objects[i].used = 1;
            return i + 1;
        }
    }
    return 0;
}

int nl_destroy(int cookie) __asm__("\"#2\"");
int nl_destroy(int cookie)
{
    nl_object *object = find(cookie);
    if (object == NULL)
    {
        return 0;
    }
    object->used = 0;
    return 1;
}

int nl_initialize(int cookie, const char *name, const char *version, int unused, const char *location, int unused2) __asm__("\"#3\"");
int nl_initialize(int cookie, const char *name, const char *version, int unused, const char *location, int unused2)
{
    nl_object *object = find(cookie);
    if (object == NULL)
    {
        return 0;
    }
    snprintf(object->name, sizeof(object->name), "%s", name ? name : "");
    snprintf(object->version, sizeof(object->version), "%s", version ? version : "");
    snprintf(object->location, sizeof(object->location), "%s", location ? location : "");
    return 1;
}

int nl_probably_valid(int cookie) __asm__("\"#6\"");
int nl_probably_valid(int cookie)
{
    nl_object *object = find(cookie);
    if (object == NULL)
    {
        return LM_NO_LICENSE;
    }
    FILE *file = fopen(object->location, "r");
    if (file == NULL)
    {
        snprintf(object->error, sizeof(object->error), "Cannot connect to license server system: the license file '%s' can't be read. (%d)", object->location, LM_CANNOT_CONNECT_LICENSE_SERVER);
        return LM_CANNOT_CONNECT_LICENSE_SERVER;
    }
    char line[1024];
    char server[256] = "";
    char port[32] = "";
    while (fgets(line, sizeof(line), file) != NULL)
    {
        if (strncmp(line, "SERVER", 6) == 0)
        {
            char host[256] = "", id[256] = "";
            sscanf(line + 6, "%255s %255s %31s", host, id, port);
            snprintf(server, sizeof(server), "%s", host);
        }
    }
    fclose(file);
    if (server[0] != '\0')
    {
        snprintf(object->error, sizeof(object->error), "License server machine is down or not responding: %s %s, feature %s %s. (%d)", server, port, object->name, object->version, LM_SERVER_DOWN);
        return LM_SERVER_DOWN;
    }
    snprintf(object->error, sizeof(object->error), "No such feature exists: %s %s in '%s'. (%d)", object->name, object->version, object->location, LM_NO_LICENSE);
    return LM_NO_LICENSE;
}

const char *nl_last_error(int cookie) __asm__("\"#8\"");
const char *nl_last_error(int cookie)
{
    nl_object *object = find(cookie);
    return object == NULL ? "Invalid license object." : object->error;
}
