/* Stand-in for the native A2L parser CmnDSA2LParser.dll that the wrapper of part 036 calls.
 * It is built by stubs/CmnDSA2LParser/CmnDSA2LParser.targets into libCmnDSA2LParser.so, which Mono
 * finds for the DllImport name "CmnDSA2LParser.dll" beside the assembly.
 * It parses an ASAP2 subset for real: PROJECT, MODULE, CHARACTERISTIC, MEASUREMENT (with
 * ECU_ADDRESS), AXIS_PTS, COMPU_METHOD and RECORD_LAYOUT with their fixed parameters; any other
 * block is skipped whole, and other keywords with their values. Each object is handed on at its
 * /end, after a line info with the line of its /begin. The callbacks of the other keywords are
 * accepted and never called. The first error is reported through the error callback and ends the
 * parse with its code. */
#include <setjmp.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "CmnDSA2LParser.h"

#define ERROR_UNEXPECTED_EOF 108
#define ERROR_INVALID_CHARACTER 111
#define ERROR_EOF_IN_COMMENT 112
#define ERROR_FILE_NOT_FOUND 114
#define ERROR_WRONG_END 120
#define ERROR_EMPTY_BEGIN 121
#define ERROR_STRING_EXPECTED 125
#define ERROR_INVALID_ENUM_VALUE 126
#define ERROR_SYMBOL_EXPECTED 128
#define ERROR_NUMBER_EXPECTED 129
#define WARNING_STRING_TOO_LONG 208

typedef int (*object_cb)(void *record);
typedef int (*warning_cb)(int warning, const uint16_t *text);
typedef int (*error_cb)(int error, const uint16_t *file, int line, const uint16_t *token, const uint16_t *text);

static object_cb cb_project, cb_module, cb_characteristic, cb_measurement, cb_axis_pts, cb_compu_method, cb_record_layout, cb_lineinfo;
static warning_cb cb_warning;
static error_cb cb_error;
static char special_chars[256], special_chars_at_begin[256];
static int long_identifier_suppressed;

void set_cb_project(object_cb cb) { cb_project = cb; }
void set_cb_module(object_cb cb) { cb_module = cb; }
void set_cb_characteristic(object_cb cb) { cb_characteristic = cb; }
void set_cb_measurement(object_cb cb) { cb_measurement = cb; }
void set_cb_axis_pts(object_cb cb) { cb_axis_pts = cb; }
void set_cb_compu_method(object_cb cb) { cb_compu_method = cb; }
void set_cb_record_layout(object_cb cb) { cb_record_layout = cb; }
void set_cb_lineinfo(object_cb cb) { cb_lineinfo = cb; }
void set_cb_warning(warning_cb cb) { cb_warning = cb; }
void set_cb_error_detailed(error_cb cb) { cb_error = cb; }

#define UNUSED_CB(name) void set_cb_##name(void *cb) { (void) cb; }
UNUSED_CB(a2ml) UNUSED_CB(a2ml_version) UNUSED_CB(asap2_version) UNUSED_CB(blob) UNUSED_CB(compu_tab)
UNUSED_CB(compu_vtab) UNUSED_CB(compu_vtab_range) UNUSED_CB(frame) UNUSED_CB(function) UNUSED_CB(group)
UNUSED_CB(header) UNUSED_CB(if_data) UNUSED_CB(include) UNUSED_CB(instance) UNUSED_CB(mod_common)
UNUSED_CB(mod_par) UNUSED_CB(transformer) UNUSED_CB(type_def_axis) UNUSED_CB(type_def_blob)
UNUSED_CB(type_def_characteristic) UNUSED_CB(type_def_measurement) UNUSED_CB(type_def_struct)
UNUSED_CB(unit) UNUSED_CB(user_rights) UNUSED_CB(variant_coding)

void allow_special_chars_in_idents(const char *chars) { strncpy(special_chars, chars, sizeof special_chars - 1); }
void allow_special_chars_in_identsAtBegin(const char *chars) { strncpy(special_chars_at_begin, chars, sizeof special_chars_at_begin - 1); }
void allow_special_syntax(int items) { (void) items; }
void suppress_long_identifier(int value) { long_identifier_suppressed = value; }

static const char *const keywords[] = {
    "ASAP2_VERSION", "A2ML_VERSION", "PROJECT", "HEADER", "MODULE", "MOD_PAR", "MOD_COMMON",
    "CHARACTERISTIC", "MEASUREMENT", "AXIS_PTS", "COMPU_METHOD", "COMPU_TAB", "COMPU_VTAB",
    "RECORD_LAYOUT", "FUNCTION", "GROUP", "UNIT", "IF_DATA", "ECU_ADDRESS", "ECU_ADDRESS_EXTENSION",
    "FNC_VALUES", "AXIS_DESCR", "FORMAT", "BIT_MASK", "DISPLAY_IDENTIFIER", "SYMBOL_LINK", "VERSION",
    "PROJECT_NO", "BYTE_ORDER", "MATRIX_DIM", "READ_WRITE", "ARRAY_SIZE", "COEFFS", "COEFFS_LINEAR", NULL
};

int isAsapKeyword(const char *text)
{
    for (int i = 0; keywords[i]; i++)
        if (strcmp(keywords[i], text) == 0)
            return 1;
    return 0;
}

/* Everything a parse allocates is freed by asap2_cleanup. */
static void **arena;
static size_t arena_count, arena_capacity;

static void *arena_alloc(size_t size)
{
    if (arena_count == arena_capacity) {
        arena_capacity = arena_capacity ? arena_capacity * 2 : 64;
        arena = realloc(arena, arena_capacity * sizeof *arena);
    }
    return arena[arena_count++] = calloc(1, size);
}

int asap2_cleanup(void)
{
    for (size_t i = 0; i < arena_count; i++)
        free(arena[i]);
    arena_count = 0;
    return 0;
}

static uint16_t *to_utf16(const char *text)
{
    uint16_t *out = arena_alloc((strlen(text) + 1) * sizeof *out), *p = out;
    const unsigned char *s = (const unsigned char *) text;
    while (*s) {
        unsigned c = *s++;
        if (c >= 0xE0 && s[0] && s[1]) { c = ((c & 0x0F) << 12) | ((s[0] & 0x3F) << 6) | (s[1] & 0x3F); s += 2; }
        else if (c >= 0xC0 && s[0]) { c = ((c & 0x1F) << 6) | (s[0] & 0x3F); s++; }
        *p++ = (uint16_t) c;
    }
    return out;
}

static char *from_utf16(const uint16_t *text)
{
    size_t n = 0;
    while (text[n]) n++;
    char *out = arena_alloc(n * 3 + 1), *p = out;
    for (size_t i = 0; i < n; i++) {
        unsigned c = text[i];
        if (c < 0x80) *p++ = (char) c;
        else if (c < 0x800) { *p++ = (char) (0xC0 | c >> 6); *p++ = (char) (0x80 | (c & 0x3F)); }
        else { *p++ = (char) (0xE0 | c >> 12); *p++ = (char) (0x80 | ((c >> 6) & 0x3F)); *p++ = (char) (0x80 | (c & 0x3F)); }
    }
    return out;
}

enum token_kind { T_EOF, T_BEGIN, T_END, T_IDENT, T_STRING, T_NUMBER };

static struct {
    const char *file, *text, *pos;
    int line, token_line;
    enum token_kind kind;
    char *token;
    jmp_buf fail;
} P;

static void fail(int code, const char *message)
{
    if (cb_error)
        cb_error(code, to_utf16(P.file), P.token_line, to_utf16(P.token ? P.token : ""), to_utf16(message));
    longjmp(P.fail, code);
}

static int is_ident_char(char c, int first)
{
    if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || c == '_' || (c && strchr(first ? special_chars_at_begin : special_chars, c)))
        return 1;
    return !first && ((c >= '0' && c <= '9') || c == '.' || c == '[' || c == ']');
}

static char *copy_token(const char *start, size_t length)
{
    char *token = arena_alloc(length + 1);
    memcpy(token, start, length);
    return token;
}

/* Reads the next token into P.kind and P.token. */
static void next(void)
{
    const char *s = P.pos;
    for (;;) {
        while (*s == ' ' || *s == '\t' || *s == '\r' || *s == '\n')
            if (*s++ == '\n') P.line++;
        if (s[0] == '/' && s[1] == '*') {
            P.token_line = P.line;
            for (s += 2; !(s[0] == '*' && s[1] == '/'); s++) {
                if (!*s) { P.token = NULL; fail(ERROR_EOF_IN_COMMENT, "end of file in a comment"); }
                if (*s == '\n') P.line++;
            }
            s += 2;
        } else if (s[0] == '/' && s[1] == '/') {
            while (*s && *s != '\n') s++;
        } else
            break;
    }
    const char *start = s;
    P.token_line = P.line;
    if (!*s) {
        P.kind = T_EOF;
        P.token = "";
    } else if (*s == '"') {
        char *out = arena_alloc(strlen(s)), *p = out;
        for (s++; *s != '"' || s[1] == '"'; s++) {
            if (!*s) { P.token = NULL; fail(ERROR_UNEXPECTED_EOF, "end of file in a string"); }
            if (*s == '\\' && s[1]) s++;
            else if (*s == '"') s++;
            if (*s == '\n') P.line++;
            *p++ = *s;
        }
        s++;
        P.kind = T_STRING;
        P.token = out;
    } else if (*s == '/') {
        for (s++; is_ident_char(*s, 0); s++) ;
        P.token = copy_token(start, (size_t) (s - start));
        if (strcmp(P.token, "/begin") == 0) P.kind = T_BEGIN;
        else if (strcmp(P.token, "/end") == 0) P.kind = T_END;
        else fail(ERROR_INVALID_CHARACTER, "unknown command");
    } else if ((*s >= '0' && *s <= '9') || ((*s == '-' || *s == '+' || *s == '.') && s[1] >= '0' && s[1] <= '9')) {
        for (s++; (*s >= '0' && *s <= '9') || (*s >= 'a' && *s <= 'z') || (*s >= 'A' && *s <= 'Z') || *s == '.' || ((*s == '-' || *s == '+') && (s[-1] == 'e' || s[-1] == 'E')); s++) ;
        P.kind = T_NUMBER;
        P.token = copy_token(start, (size_t) (s - start));
    } else if (is_ident_char(*s, 1)) {
        for (s++; is_ident_char(*s, 0); s++) ;
        P.kind = T_IDENT;
        P.token = copy_token(start, (size_t) (s - start));
    } else {
        P.token = copy_token(start, 1);
        fail(ERROR_INVALID_CHARACTER, "invalid character");
    }
    P.pos = s;
}

static char *expect_ident(void)
{
    next();
    if (P.kind != T_IDENT) fail(ERROR_SYMBOL_EXPECTED, "identifier expected");
    return P.token;
}

static void expect_string(char *buffer)
{
    next();
    if (P.kind != T_STRING) fail(ERROR_STRING_EXPECTED, "string expected");
    if (strlen(P.token) > 255 && !long_identifier_suppressed && cb_warning)
        cb_warning(WARNING_STRING_TOO_LONG, to_utf16("string longer than 255 characters, cut"));
    strncpy(buffer, P.token, 255);
}

static double expect_number(void)
{
    next();
    char *end;
    double value = strtod(P.token, &end);
    if (P.kind != T_NUMBER || *end) {
        if (P.kind == T_NUMBER && (P.token[1] == 'x' || P.token[1] == 'X'))
            value = (double) strtoul(P.token, &end, 16);
        if (P.kind != T_NUMBER || *end) fail(ERROR_NUMBER_EXPECTED, "number expected");
    }
    return value;
}

static int expect_enum(const char *const names[])
{
    char *name = expect_ident();
    for (int i = 0; names[i]; i++)
        if (strcmp(names[i], name) == 0)
            return i;
    fail(ERROR_INVALID_ENUM_VALUE, "invalid enumeration value");
    return -1;
}

static const char *const variable_types[] = { "VALUE", "CURVE", "MAP", "CUBOID", "VAL_BLK", "ASCII", "CUBE_4", "CUBE_5", NULL };
static const char *const data_types[] = { "UBYTE", "SBYTE", "UWORD", "SWORD", "ULONG", "SLONG", "A_UINT64", "A_INT64", "FLOAT32_IEEE", "FLOAT64_IEEE", NULL };
static const char *const conversion_types[] = { "TAB_INTP", "TAB_NOINTP", "TAB_VERB", "RAT_FUNC", "FORM", "LINEAR", "IDENTICAL", NULL };

static void parse_block(void);

/* Reads the rest of a block up to its /end; a MEASUREMENT's ECU_ADDRESS goes into *ecu_address. */
static void parse_body(const char *keyword, A2LEcuAddress **ecu_address)
{
    for (;;) {
        next();
        if (P.kind == T_EOF) fail(ERROR_UNEXPECTED_EOF, "unexpected end of file");
        if (P.kind == T_BEGIN) parse_block();
        else if (P.kind == T_END) {
            if (strcmp(expect_ident(), keyword) != 0) fail(ERROR_WRONG_END, "/end does not match /begin");
            return;
        } else if (ecu_address && P.kind == T_IDENT && strcmp(P.token, "ECU_ADDRESS") == 0) {
            *ecu_address = arena_alloc(sizeof **ecu_address);
            (*ecu_address)->Address = (uint32_t) expect_number();
        }
    }
}

static void hand_on(object_cb cb, void *record, int line)
{
    A2LLineInfo *info = arena_alloc(sizeof *info);
    info->Line = line;
    info->Filename = to_utf16(P.file);
    if (cb_lineinfo) cb_lineinfo(info);
    if (cb) cb(record);
}

static void parse_block(void)
{
    int line = P.token_line;
    next();
    if (P.kind != T_IDENT) fail(ERROR_EMPTY_BEGIN, "/begin without keyword");
    char *keyword = P.token;
    if (strcmp(keyword, "PROJECT") == 0 || strcmp(keyword, "MODULE") == 0) {
        /* both records share one layout */
        A2LProject *r = arena_alloc(sizeof *r);
        r->Name = expect_ident();
        expect_string(r->LongIdentifier);
        hand_on(keyword[0] == 'P' ? cb_project : cb_module, r, line);
        parse_body(keyword, NULL);
    } else if (strcmp(keyword, "CHARACTERISTIC") == 0) {
        A2LCharacteristic *r = arena_alloc(sizeof *r);
        r->Name = expect_ident();
        expect_string(r->LongIdentifier);
        r->Type = expect_enum(variable_types);
        r->Address = (uint32_t) expect_number();
        r->Deposit = expect_ident();
        r->MaxDiff = expect_number();
        r->Conversion = expect_ident();
        r->LowerLimit = expect_number();
        r->UpperLimit = expect_number();
        parse_body(keyword, NULL);
        hand_on(cb_characteristic, r, line);
    } else if (strcmp(keyword, "MEASUREMENT") == 0) {
        A2LMeasurement *r = arena_alloc(sizeof *r);
        r->Name = expect_ident();
        expect_string(r->LongIdentifier);
        r->DataType = expect_enum(data_types);
        r->Conversion = expect_ident();
        r->Resolution = (uint16_t) expect_number();
        r->Accuracy = expect_number();
        r->LowerLimit = expect_number();
        r->UpperLimit = expect_number();
        parse_body(keyword, (A2LEcuAddress **) &r->EcuAddress);
        hand_on(cb_measurement, r, line);
    } else if (strcmp(keyword, "AXIS_PTS") == 0) {
        A2LAxisPts *r = arena_alloc(sizeof *r);
        r->Name = expect_ident();
        expect_string(r->LongIdentifier);
        r->Address = (uint32_t) expect_number();
        r->InputQuantity = expect_ident();
        r->DepositRef = expect_ident();
        r->MaxDiff = expect_number();
        r->Conversion = expect_ident();
        r->MaxAxisPoints = (uint16_t) expect_number();
        r->LowerLimit = expect_number();
        r->UpperLimit = expect_number();
        parse_body(keyword, NULL);
        hand_on(cb_axis_pts, r, line);
    } else if (strcmp(keyword, "COMPU_METHOD") == 0) {
        A2LCompuMethod *r = arena_alloc(sizeof *r);
        r->Name = expect_ident();
        expect_string(r->LongIdentifier);
        r->ConversType = expect_enum(conversion_types);
        expect_string(r->Format);
        expect_string(r->Unit);
        parse_body(keyword, NULL);
        hand_on(cb_compu_method, r, line);
    } else if (strcmp(keyword, "RECORD_LAYOUT") == 0) {
        A2LRecordLayout *r = arena_alloc(sizeof *r);
        r->Name = expect_ident();
        parse_body(keyword, NULL);
        hand_on(cb_record_layout, r, line);
    } else
        parse_body(keyword, NULL);
}

int asap2_parse(const uint16_t *file_name, int a2ml_only, char **dir_list)
{
    (void) a2ml_only;
    (void) dir_list;
    memset(&P, 0, sizeof P);
    P.file = from_utf16(file_name);
    P.line = 1;
    FILE *f = fopen(P.file, "rb");
    if (!f) {
        int code = ERROR_FILE_NOT_FOUND;
        if (cb_error) cb_error(code, file_name, 0, to_utf16(""), to_utf16("file not found"));
        return code;
    }
    fseek(f, 0, SEEK_END);
    long size = ftell(f);
    fseek(f, 0, SEEK_SET);
    char *text = arena_alloc((size_t) size + 1);
    size_t read = fread(text, 1, (size_t) size, f);
    fclose(f);
    text[read] = 0;
    P.text = P.pos = text;
    int code = setjmp(P.fail);
    if (code)
        return code;
    for (next(); P.kind != T_EOF; next()) {
        if (P.kind == T_BEGIN) parse_block();
        else if (P.kind == T_END) fail(ERROR_WRONG_END, "/end without /begin");
    }
    return 0;
}
