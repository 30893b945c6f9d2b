/*
 * Stand-in for the maker's native client wslnativeclient.dll together with the Obrotro license server behind it.
 * Each call answers from the server's state kept in plain text files, one record a line, in the folder that
 * OBROTRO_LICENSING_DATA names; a call that changes the state writes it back there.
 * Strings are 16-bit units; returned memory belongs to the handle from WSL_Construct (or, for the calls
 * without a handle, to the next call of the same kind) and is released by the matching WSLFree... call.
 */
#include <ifaddrs.h>
#include <netinet/in.h>
#include <arpa/inet.h>
#include <pwd.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <unistd.h>
#include <openssl/evp.h>
#include <openssl/pem.h>
#include <openssl/x509.h>

typedef uint16_t wch;

/* STATUS, PRIVILEGE, LOCALE and AddressType in the order of WSLConstants.cs */
enum
{
    OK, AUTHORIZATION_FAILED, CONNECTION_FAILED, INVALID_CERTIFICATE, CERTIFICATE_VERIFICATION_FAILED,
    USER_NOT_AUTHORIZED, MEMORYALLOC_FAILED, USER_EXIST, USER_NOT_FOUND, USER_OP_ERROR, NO_USERS,
    LAC_NOT_FOUND, LAC_NOT_SUPPORTED, WEBKEY_NOT_SUPPORTED, NO_ENTITLEMENTS, LAC_FULLY_ALLOCATED,
    FILE_ALREADY_EXISTS, FILE_NOT_FOUND, FILE_UNABLE_TO_OPEN, INVALID_LICENSE_FILE, IMPORT_REREAD_FAILED,
    NO_WRITE_ACCESS, LICENSE_WRITE_FAILED, SESSION_EXPIRED, INVALID_SESSION, NO_INVENTORY, INVALID_COUNT,
    OBROTRO_CONNECTION_FAILED, LICENSE_SERVER_DOWN, LICENSE_SERVER_BUSY, PROCESS_FAILED,
    LS_VERSION_INCOMPATIBLE, INVALID_SADATE_FORMAT, INVALID_LICENSE_FILE_EXTENSION, EMPTY_LICENSE_FILE,
    INVALID_LICENSE_FILE_HEADER, NO_USAGE, NO_LICENSE_POOL, NO_SAMPLE, CAN_NOT_IMPORT_START_UP_LIC,
    POLLING_INTERVAL_MORE_THAN_MAX, POLLING_INTERVAL_LESS_THAN_MIN, RETENTION_PERIOD_LESS_THAN_MIN,
    INVALID_CEIP_OPTION, NO_FULFILLMENTS, NO_RENEWAL_LICENSE_FOUND, ERROR,
    ACTIVE_DIRECTORY_ACCOUNT_RESOLUTION_FAILED, LAS_NOT_ONBOARDED, CLOUD_NOT_REGISTERED,
    ACTIVATION_NOT_FOUND, INTERNET_NOT_CONNECTED
};

static const char *PRIVILEGES[] = { "None", "Admin", "AdminReadonly", "AdminGroup", "AdminGroupReadonly", NULL };
static const char *LOCALES[] = { "en", "de", "es", "fr", "ja", "zh-CN", "zh-TW", NULL };
static const char *PORT_KEYS[] = { NULL, "vd_port", "lac_port", "wsl_port" };
static const char *CEIP_OPTIONS[] = { "Unknown", "None", "Unidentified", "Diagnostic", NULL };
static const char *SA_RENEWAL_OPTIONS[] = { "Notify", "Install", "Manual", NULL };
static const char *MODEL_TYPES[] = { "User", "Device", "Concurrent", "Unknown", NULL };
static const char *ALERT_LEVELS[] = { "Alarm", "Alert", "Info", NULL };

/* ---------- memory: one arena a kind of answer, per handle ---------- */

enum
{
    MEM_ADDRESS, MEM_CERTIFICATE, MEM_SERVERINFO, MEM_CAPABILITY, MEM_PRIVILEGE, MEM_USERS, MEM_INVENTORY,
    MEM_LAS_INVENTORY, MEM_ENTITLEMENTS, MEM_FULFILLMENTS, MEM_USAGE, MEM_HISTORY, MEM_ALERTS, MEM_NAMES, MEM_KINDS
};

typedef struct Block
{
    struct Block *next;
} Block;

typedef struct
{
    char *user;
    char *domain;
    int status;
    Block *arena[MEM_KINDS];
} Client;

static Client shared_client;

static void *client_alloc(Client *client, int kind, size_t size)
{
    Block *block = calloc(1, sizeof(Block) + size);
    block->next = client->arena[kind];
    client->arena[kind] = block;
    return block + 1;
}

static void client_free(Client *client, int kind)
{
    while (client->arena[kind])
    {
        Block *next = client->arena[kind]->next;
        free(client->arena[kind]);
        client->arena[kind] = next;
    }
}

/* ---------- strings ---------- */

/* UTF-16 to UTF-8 */
static char *narrow(const wch *s)
{
    size_t n = 0, length = 0;
    while (s && s[n])
        n++;
    char *out = malloc(3 * n + 1);
    for (size_t i = 0; i < n; i++)
    {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        if (c < 0x80)
            out[length++] = (char)c;
        else if (c < 0x800)
        {
            out[length++] = (char)(0xC0 | c >> 6);
            out[length++] = (char)(0x80 | (c & 0x3F));
        }
        else if (c < 0x10000)
        {
            out[length++] = (char)(0xE0 | c >> 12);
            out[length++] = (char)(0x80 | (c >> 6 & 0x3F));
            out[length++] = (char)(0x80 | (c & 0x3F));
        }
        else
        {
            out[length++] = (char)(0xF0 | c >> 18);
            out[length++] = (char)(0x80 | (c >> 12 & 0x3F));
            out[length++] = (char)(0x80 | (c >> 6 & 0x3F));
            out[length++] = (char)(0x80 | (c & 0x3F));
        }
    }
    out[length] = 0;
    return out;
}

/* UTF-8 to UTF-16, in the client's memory */
static wch *widen(Client *client, int kind, const char *s)
{
    const unsigned char *u = (const unsigned char *)s;
    size_t n = strlen(s), length = 0;
    wch *out = client_alloc(client, kind, (n + 1) * sizeof(wch));
    for (size_t i = 0; i < n; i++)
    {
        uint32_t c = u[i];
        int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        c &= more ? 0x3F >> more : 0x7F;
        for (; more && i + 1 < n; more--)
            c = c << 6 | (u[++i] & 0x3F);
        if (c >= 0x10000)
        {
            out[length++] = (wch)(0xD800 + ((c - 0x10000) >> 10));
            c = 0xDC00 + ((c - 0x10000) & 0x3FF);
        }
        out[length++] = (wch)c;
    }
    return out;
}

static int index_of(const char **names, const char *name)
{
    for (int i = 0; names[i]; i++)
        if (strcasecmp(names[i], name) == 0)
            return i;
    return 0;
}

/* ---------- the server's data ---------- */

typedef struct
{
    int count;
    char **line;
} Records;

static char *data_path(const char *name)
{
    static char path[4096];
    const char *folder = getenv("OBROTRO_LICENSING_DATA");
    snprintf(path, sizeof path, "%s/%s", folder ? folder : "", name);
    return path;
}

static int server_up(void)
{
    const char *folder = getenv("OBROTRO_LICENSING_DATA");
    return folder && *folder && access(data_path("server.txt"), R_OK) == 0;
}

static Records read_records(const char *name)
{
    Records records = { 0, NULL };
    FILE *file = fopen(data_path(name), "r");
    char buffer[4096];
    while (file && fgets(buffer, sizeof buffer, file))
    {
        buffer[strcspn(buffer, "\r\n")] = 0;
        if (!buffer[0] || buffer[0] == '#')
            continue;
        records.line = realloc(records.line, (records.count + 1) * sizeof(char *));
        records.line[records.count++] = strdup(buffer);
    }
    if (file)
        fclose(file);
    return records;
}

static int write_records(const char *name, Records *records)
{
    FILE *file = fopen(data_path(name), "w");
    if (!file)
        return NO_WRITE_ACCESS;
    for (int i = 0; i < records->count; i++)
        if (records->line[i])
            fprintf(file, "%s\n", records->line[i]);
    fclose(file);
    return OK;
}

static void add_record(Records *records, const char *line)
{
    records->line = realloc(records->line, (records->count + 1) * sizeof(char *));
    records->line[records->count++] = strdup(line);
}

static void free_records(Records *records)
{
    for (int i = 0; i < records->count; i++)
        free(records->line[i]);
    free(records->line);
}

/* splits a record at '|' in place, the missing fields empty; returns the number of fields found */
static int fields(char *line, char **field, int most)
{
    int n = 0;
    field[n++] = line;
    for (char *c = line; *c && n < most; c++)
        if (*c == '|')
        {
            *c = 0;
            field[n++] = c + 1;
        }
    for (int i = n; i < most; i++)
        field[i] = "";
    return n;
}

/* joins fields split by fields() back into a record */
static char *join(char **field, int n)
{
    size_t length = 1;
    for (int i = 0; i < n; i++)
        length += strlen(field[i]) + 1;
    char *line = calloc(1, length);
    for (int i = 0; i < n; i++)
    {
        if (i)
            strcat(line, "|");
        strcat(line, field[i]);
    }
    return line;
}

/* a value of server.txt, whose lines are key=value */
static const char *setting(const char *key)
{
    static char value[1024];
    Records records = read_records("server.txt");
    value[0] = 0;
    for (int i = 0; i < records.count; i++)
    {
        size_t n = strlen(key);
        if (strncmp(records.line[i], key, n) == 0 && records.line[i][n] == '=')
            snprintf(value, sizeof value, "%s", records.line[i] + n + 1);
    }
    free_records(&records);
    return value;
}

static int change_setting(const char *key, const char *value)
{
    char line[1024];
    size_t n = strlen(key);
    Records records = read_records("server.txt");
    snprintf(line, sizeof line, "%s=%s", key, value);
    int found = 0;
    for (int i = 0; i < records.count; i++)
        if (strncmp(records.line[i], key, n) == 0 && records.line[i][n] == '=')
        {
            free(records.line[i]);
            records.line[i] = strdup(line);
            found = 1;
        }
    if (!found)
        add_record(&records, line);
    int status = write_records("server.txt", &records);
    free_records(&records);
    return status;
}

/* ---------- accounts ---------- */

static const char *account_name(const char *account)
{
    const char *slash = strchr(account, '\\');
    return slash ? slash + 1 : account;
}

/* the administrator line of an account, matched with or without its domain; -1 where none */
static int find_administrator(Records *records, const char *account)
{
    size_t domain_length = account_name(account) - account;
    for (int i = 0; i < records->count; i++)
    {
        if (!records->line[i])
            continue;
        const char *name = account_name(records->line[i]);
        size_t name_length = strcspn(name, "|");
        int same_name = strlen(account_name(account)) == name_length
            && strncasecmp(name, account_name(account), name_length) == 0;
        int same_domain = !domain_length || ((size_t)(name - records->line[i]) == domain_length
            && strncasecmp(records->line[i], account, domain_length) == 0);
        if (same_name && same_domain)
            return i;
    }
    return -1;
}

static int privilege_of(const char *account)
{
    Records records = read_records("administrators.txt");
    int line = find_administrator(&records, account), privilege = 0;
    if (line >= 0)
    {
        char *field[2];
        if (fields(records.line[line], field, 2) == 2)
            privilege = index_of(PRIVILEGES, field[1]);
    }
    free_records(&records);
    return privilege;
}

/* ---------- the server's certificate ---------- */

static char *certificate_hash(void)
{
    FILE *file = fopen(data_path("certificate.pem"), "r");
    X509 *cert = file ? PEM_read_X509(file, NULL, NULL, NULL) : NULL;
    if (file)
        fclose(file);
    if (!cert)
        return NULL;
    unsigned char *der = NULL, digest[EVP_MAX_MD_SIZE];
    unsigned int digest_length = 0;
    int der_length = i2d_X509(cert, &der);
    EVP_Digest(der, der_length, digest, &digest_length, EVP_sha512(), NULL);
    char *base64 = malloc(4 * ((digest_length + 2) / 3) + 1);
    EVP_EncodeBlock((unsigned char *)base64, digest, digest_length);
    OPENSSL_free(der);
    X509_free(cert);
    return base64;
}

/* ---------- server information ---------- */

typedef struct
{
    wch *VersionWSL;
    wch *VersionLS;
    int Locale;
    wch *HostName;
    wch *HostIP;
    wch *UserName;
    wch *UserDomain;
    int UserPrivilege;
} ServerInfo;

static const char *host_ip(void)
{
    static char ip[INET_ADDRSTRLEN];
    struct ifaddrs *list, *entry;
    snprintf(ip, sizeof ip, "127.0.0.1");
    if (getifaddrs(&list) != 0)
        return ip;
    for (entry = list; entry; entry = entry->ifa_next)
        if (entry->ifa_addr && entry->ifa_addr->sa_family == AF_INET && strcmp(entry->ifa_name, "lo") != 0)
        {
            inet_ntop(AF_INET, &((struct sockaddr_in *)entry->ifa_addr)->sin_addr, ip, sizeof ip);
            break;
        }
    freeifaddrs(list);
    return ip;
}

static ServerInfo *server_info(Client *client, int kind)
{
    char host[256] = "localhost";
    gethostname(host, sizeof host);
    ServerInfo *info = client_alloc(client, kind, sizeof(ServerInfo));
    info->VersionWSL = widen(client, kind, setting("wsl_version"));
    info->VersionLS = widen(client, kind, setting("ls_version"));
    info->Locale = index_of(LOCALES, setting("locale"));
    info->HostName = widen(client, kind, host);
    info->HostIP = widen(client, kind, host_ip());
    info->UserName = widen(client, kind, client->user);
    info->UserDomain = widen(client, kind, client->domain);
    char account[1024];
    snprintf(account, sizeof account, "%s\\%s", client->domain, client->user);
    info->UserPrivilege = privilege_of(account);
    return info;
}

/* the caller: the given account or, where none is given, the account that runs the process */
static void set_caller(Client *client, const wch *user_name)
{
    char *account = narrow(user_name);
    if (!*account)
    {
        struct passwd *entry = getpwuid(geteuid());
        free(account);
        account = strdup(entry ? entry->pw_name : "unknown");
    }
    const char *slash = strchr(account, '\\');
    free(client->user);
    free(client->domain);
    client->user = strdup(account_name(account));
    client->domain = slash ? strndup(account, slash - account) : strdup(setting("domain"));
    free(account);
}

/* ---------- calls without a handle ---------- */

int WSLGetAddress(const wch *ls_address, int port, int type, wch **address_out)
{
    if (!server_up())
        return LICENSE_SERVER_DOWN;
    client_free(&shared_client, MEM_ADDRESS);
    char *host = narrow(ls_address), address[1024];
    if (type == 0)
        snprintf(address, sizeof address, "%d@%s", port, host);
    else if (type == 1)
        snprintf(address, sizeof address, "%s@%s", setting(PORT_KEYS[type]), host);
    else
        snprintf(address, sizeof address, "%s:%s", host, setting(PORT_KEYS[type]));
    free(host);
    *address_out = widen(&shared_client, MEM_ADDRESS, address);
    return OK;
}

int WSLGetCertificate(const wch *wsl_address, wch **cert)
{
    if (!server_up())
        return LICENSE_SERVER_DOWN;
    FILE *file = fopen(data_path("certificate.pem"), "rb");
    if (!file)
        return INVALID_CERTIFICATE;
    client_free(&shared_client, MEM_CERTIFICATE);
    fseek(file, 0, SEEK_END);
    long length = ftell(file);
    fseek(file, 0, SEEK_SET);
    unsigned char *pem = calloc(1, length + 2);
    length = (long)fread(pem, 1, length, file);
    fclose(file);
    if (length % 2)
        pem[length++] = '\n';
    /* the PEM text's bytes two to a unit, as the client turns the string back into bytes */
    wch *units = client_alloc(&shared_client, MEM_CERTIFICATE, (length / 2 + 1) * sizeof(wch));
    for (long i = 0; i < length / 2; i++)
        units[i] = (wch)(pem[2 * i] | (pem[2 * i + 1] << 8));
    free(pem);
    *cert = units;
    return OK;
}

int WSLGetServerInfo(const wch *wsl_address, ServerInfo **info)
{
    if (!server_up())
        return LICENSE_SERVER_DOWN;
    client_free(&shared_client, MEM_SERVERINFO);
    set_caller(&shared_client, NULL);
    *info = server_info(&shared_client, MEM_SERVERINFO);
    return OK;
}

int WSLGetServiceAddedCapability(const wch *wsl_address, wch **capabilities)
{
    if (!server_up())
        return LICENSE_SERVER_DOWN;
    client_free(&shared_client, MEM_CAPABILITY);
    Records records = read_records("capabilities.txt");
    size_t length = 1;
    for (int i = 0; i < records.count; i++)
        length += strlen(records.line[i]) + 1;
    char *joined = calloc(1, length);
    for (int i = 0; i < records.count; i++)
    {
        if (i)
            strcat(joined, ";");
        strcat(joined, records.line[i]);
    }
    *capabilities = widen(&shared_client, MEM_CAPABILITY, joined);
    free(joined);
    free_records(&records);
    return OK;
}

/* ---------- the handle ---------- */

Client *WSL_Construct(const wch *wsl_address, const wch *thumbprint, const wch *user_name, const wch *password)
{
    Client *client = calloc(1, sizeof(Client));
    set_caller(client, user_name);
    if (!server_up())
    {
        client->status = LICENSE_SERVER_DOWN;
        return client;
    }
    char *pin = narrow(thumbprint);
    if (*pin)
    {
        char *hash = certificate_hash();
        if (!hash || strcmp(hash, pin) != 0)
            client->status = CERTIFICATE_VERIFICATION_FAILED;
        free(hash);
    }
    free(pin);
    return client;
}

int WSL_Destruct(Client *client)
{
    for (int kind = 0; kind < MEM_KINDS; kind++)
        client_free(client, kind);
    free(client->user);
    free(client->domain);
    free(client);
    return OK;
}

int WSLGetAuthUserPrivilege(Client *client, ServerInfo **info)
{
    if (client->status != OK)
        return client->status;
    client_free(client, MEM_PRIVILEGE);
    *info = server_info(client, MEM_PRIVILEGE);
    return OK;
}

/* ---------- administrators ---------- */

typedef struct User
{
    wch *name;
    wch *firstName;
    wch *lastName;
    int priv;
    struct User *next;
} User;

int WSLGetUsers(Client *client, User **users)
{
    if (client->status != OK)
        return client->status;
    Records records = read_records("administrators.txt");
    User **tail = users;
    *users = NULL;
    for (int i = 0; i < records.count; i++)
    {
        char *field[2];
        fields(records.line[i], field, 2);
        User *user = client_alloc(client, MEM_USERS, sizeof(User));
        user->name = widen(client, MEM_USERS, field[0]);
        user->firstName = widen(client, MEM_USERS, "");
        user->lastName = widen(client, MEM_USERS, "");
        user->priv = index_of(PRIVILEGES, field[1]);
        *tail = user;
        tail = &user->next;
    }
    free_records(&records);
    return *users ? OK : NO_USERS;
}

void WSLFreeUsers(Client *client)
{
    client_free(client, MEM_USERS);
}

/* adds (adding), changes or removes (privilege -1) an administrator */
static int change_administrator(Client *client, const wch *user_name, int privilege, int adding)
{
    if (client->status != OK)
        return client->status;
    char *account = narrow(user_name), line[1024];
    Records records = read_records("administrators.txt");
    int found = find_administrator(&records, account), status = OK;
    if (adding ? found >= 0 : found < 0)
        status = adding ? USER_EXIST : USER_NOT_FOUND;
    else if (adding)
    {
        if (strchr(account, '\\'))
            snprintf(line, sizeof line, "%s|%s", account, PRIVILEGES[privilege]);
        else
            snprintf(line, sizeof line, "%s\\%s|%s", setting("domain"), account, PRIVILEGES[privilege]);
        add_record(&records, line);
    }
    else
    {
        char *field[2];
        fields(records.line[found], field, 2);
        snprintf(line, sizeof line, "%s|%s", field[0], privilege < 0 ? "" : PRIVILEGES[privilege]);
        free(records.line[found]);
        records.line[found] = privilege < 0 ? NULL : strdup(line);
    }
    if (status == OK)
        status = write_records("administrators.txt", &records);
    free_records(&records);
    free(account);
    return status;
}

int WSLAddUser(Client *client, const wch *user_name, int privilege)
{
    return change_administrator(client, user_name, privilege, 1);
}

int WSLModifyUser(Client *client, const wch *user_name, int privilege)
{
    return change_administrator(client, user_name, privilege, 0);
}

int WSLRemoveUser(Client *client, const wch *user_name, uint8_t is_workgroup_user)
{
    return change_administrator(client, user_name, -1, 0);
}


/* ---------- inventory ---------- */

typedef struct
{
    wch *ProductName;
    wch *LocalizedProductName;
    wch *Edition;
    wch *LocalizedEdition;
    wch *ExpirationDate;
    wch *SADate;
    wch *LicenseType;
    wch *LocalizedLicenseType;
    wch *LicenseModel;
    wch *LocalizedLicenseModel;
} PoolNames;

typedef struct
{
    int InUse;
    int Available;
    int Overdraft;
} PoolCounts;

typedef struct Inventory
{
    PoolNames names;
    PoolCounts counts;
    struct Inventory *next;
} Inventory;

typedef struct LasInventory
{
    PoolNames names;
    wch *VendorString;
    PoolCounts counts;
    struct LasInventory *next;
} LasInventory;

/* a name in the asked locale, from names.txt (locale|name|localized name), else the plain name */
static wch *localized(Client *client, int kind, Records *names, int locale, const char *name)
{
    for (int i = 0; i < names->count; i++)
    {
        char *line = strdup(names->line[i]), *field[3];
        fields(line, field, 3);
        if (strcasecmp(field[0], LOCALES[locale]) == 0 && strcmp(field[1], name) == 0)
        {
            wch *result = widen(client, kind, field[2]);
            free(line);
            return result;
        }
        free(line);
    }
    return widen(client, kind, name);
}

/* field: product|edition|model|type|SA date|expiry|in use|available|overdraft */
static void fill_pool(Client *client, int kind, PoolNames *pool, PoolCounts *counts, char **field, Records *names, int locale)
{
    pool->ProductName = widen(client, kind, field[0]);
    pool->LocalizedProductName = localized(client, kind, names, locale, field[0]);
    pool->Edition = widen(client, kind, field[1]);
    pool->LocalizedEdition = localized(client, kind, names, locale, field[1]);
    pool->LicenseModel = widen(client, kind, field[2]);
    pool->LocalizedLicenseModel = localized(client, kind, names, locale, field[2]);
    pool->LicenseType = widen(client, kind, field[3]);
    pool->LocalizedLicenseType = localized(client, kind, names, locale, field[3]);
    pool->SADate = widen(client, kind, field[4]);
    pool->ExpirationDate = widen(client, kind, field[5]);
    counts->InUse = atoi(field[6]);
    counts->Available = atoi(field[7]);
    counts->Overdraft = atoi(field[8]);
}

/* inventory.txt: product|edition|model|type|SA date (yyyy.MMdd)|expiry (dd-MMM-yyyy)|in use|available|overdraft|serial number */
int WSLGetInventory(Client *client, Inventory **list, uint8_t check_same_serial_number, int locale)
{
    if (client->status != OK)
        return client->status;
    Records pools = read_records("inventory.txt"), names = read_records("names.txt");
    Inventory **tail = list;
    char **serial = calloc(pools.count + 1, sizeof(char *));
    *list = NULL;
    for (int i = 0; i < pools.count; i++)
    {
        char *field[10];
        fields(pools.line[i], field, 10);
        int seen = 0;
        serial[i] = field[9];
        for (int j = 0; j < i && check_same_serial_number; j++)
            seen |= strcmp(serial[j], field[9]) == 0;
        if (seen)
            continue;
        Inventory *pool = client_alloc(client, MEM_INVENTORY, sizeof(Inventory));
        fill_pool(client, MEM_INVENTORY, &pool->names, &pool->counts, field, &names, locale);
        *tail = pool;
        tail = &pool->next;
    }
    free(serial);
    free_records(&pools);
    free_records(&names);
    return *list ? OK : NO_INVENTORY;
}

void WSLFreeInventory(Client *client)
{
    client_free(client, MEM_INVENTORY);
}

/* las.txt: unique id|PEM|product|edition|model|type|SA date (yyyy.MMdd)|expiry (yyyy-MM-dd)|in use|available|overdraft|vendor string */
int WSLGetLasInventory(Client *client, LasInventory **list, int locale)
{
    if (client->status != OK)
        return client->status;
    Records pools = read_records("las.txt"), names = read_records("names.txt");
    LasInventory **tail = list;
    *list = NULL;
    for (int i = 0; i < pools.count; i++)
    {
        char *field[12];
        fields(pools.line[i], field, 12);
        LasInventory *pool = client_alloc(client, MEM_LAS_INVENTORY, sizeof(LasInventory));
        fill_pool(client, MEM_LAS_INVENTORY, &pool->names, &pool->counts, field + 2, &names, locale);
        pool->VendorString = widen(client, MEM_LAS_INVENTORY, field[11]);
        *tail = pool;
        tail = &pool->next;
    }
    free_records(&pools);
    free_records(&names);
    return OK;
}

void WSLFreeLasInventory(Client *client)
{
    client_free(client, MEM_LAS_INVENTORY);
}

/* removes the pools of the activation with the unique id, and the PEM where one is given */
int WSLRemoveLasActivation(Client *client, const wch *unique_id, const wch *pem)
{
    if (client->status != OK)
        return client->status;
    char *id = narrow(unique_id), *product = narrow(pem);
    Records pools = read_records("las.txt");
    int removed = 0, status = OK;
    for (int i = 0; i < pools.count; i++)
    {
        char *line = strdup(pools.line[i]), *field[12];
        fields(line, field, 12);
        if (strcmp(field[0], id) == 0 && (!*product || strcmp(field[1], product) == 0))
        {
            free(pools.line[i]);
            pools.line[i] = NULL;
            removed++;
        }
        free(line);
    }
    status = removed ? write_records("las.txt", &pools) : ACTIVATION_NOT_FOUND;
    free_records(&pools);
    free(id);
    free(product);
    return status;
}

/* ---------- license files ---------- */

/* copies the file into the server's licenses folder */
int WSLImportLicense(Client *client, const wch *license_file_path, uint8_t overwrite)
{
    if (client->status != OK)
        return client->status;
    char *source = narrow(license_file_path), target[8192];
    const char *base = strrchr(source, '/') ? strrchr(source, '/') + 1 : source;
    FILE *in = fopen(source, "rb");
    int status = in ? OK : FILE_NOT_FOUND;
    char *content = NULL;
    long length = 0;
    if (in)
    {
        fseek(in, 0, SEEK_END);
        length = ftell(in);
        fseek(in, 0, SEEK_SET);
        content = malloc(length + 1);
        length = (long)fread(content, 1, length, in);
        fclose(in);
        mkdir(data_path("licenses"), 0755);
        snprintf(target, sizeof target, "%s/%s", data_path("licenses"), base);
        if (length == 0)
            status = EMPTY_LICENSE_FILE;
        else if (!overwrite && access(target, F_OK) == 0)
            status = FILE_ALREADY_EXISTS;
    }
    if (status == OK)
    {
        FILE *out = fopen(target, "wb");
        status = out && fwrite(content, 1, length, out) == (size_t)length ? OK : LICENSE_WRITE_FAILED;
        if (out)
            fclose(out);
    }
    free(content);
    free(source);
    return status;
}

/* ---------- entitlements of license access codes ---------- */

typedef struct Feature
{
    wch *Code;
    wch *Name;
    struct Feature *next;
} Feature;

typedef struct Entitlement
{
    wch *Id;
    wch *Name;
    int Relevance;
    wch *BindType;
    int CountTotal;
    int CountAvailable;
    wch *PurchaseDate;
    wch *SADate;
    wch *ExpiryDate;
    Feature *Features;
    struct Entitlement *next;
} Entitlement;

/* entitlements.txt: access code|id|name|relevance|bind type|total|available|purchase date|SA date|expiry date|code:name,... */
int WSLListEntitlements(Client *client, const wch *lac_code, Entitlement **list, wch **session_id)
{
    if (client->status != OK)
        return client->status;
    char *code = narrow(lac_code);
    Records entitlements = read_records("entitlements.txt");
    Entitlement **tail = list;
    *list = NULL;
    for (int i = 0; i < entitlements.count; i++)
    {
        char *field[11];
        fields(entitlements.line[i], field, 11);
        if (strcmp(field[0], code) != 0)
            continue;
        Entitlement *entitlement = client_alloc(client, MEM_ENTITLEMENTS, sizeof(Entitlement));
        entitlement->Id = widen(client, MEM_ENTITLEMENTS, field[1]);
        entitlement->Name = widen(client, MEM_ENTITLEMENTS, field[2]);
        entitlement->Relevance = atoi(field[3]);
        entitlement->BindType = widen(client, MEM_ENTITLEMENTS, field[4]);
        entitlement->CountTotal = atoi(field[5]);
        entitlement->CountAvailable = atoi(field[6]);
        entitlement->PurchaseDate = widen(client, MEM_ENTITLEMENTS, field[7]);
        entitlement->SADate = widen(client, MEM_ENTITLEMENTS, field[8]);
        entitlement->ExpiryDate = widen(client, MEM_ENTITLEMENTS, field[9]);
        Feature **feature_tail = &entitlement->Features;
        for (char *feature = strtok(field[10], ","); feature; feature = strtok(NULL, ","))
        {
            char *colon = strchr(feature, ':');
            Feature *item = client_alloc(client, MEM_ENTITLEMENTS, sizeof(Feature));
            if (colon)
                *colon = 0;
            item->Code = widen(client, MEM_ENTITLEMENTS, feature);
            item->Name = widen(client, MEM_ENTITLEMENTS, colon ? colon + 1 : "");
            *feature_tail = item;
            feature_tail = &item->next;
        }
        *tail = entitlement;
        tail = &entitlement->next;
    }
    int status = *list ? OK : LAC_NOT_FOUND;
    if (status == OK)
    {
        /* a new session, which the server remembers in sessions.txt: session id|access code */
        unsigned char random[8] = { 0 };
        char session[1024];
        FILE *source = fopen("/dev/urandom", "rb");
        if (source)
        {
            if (fread(random, 1, sizeof random, source) != sizeof random)
                random[0] = (unsigned char)getpid();
            fclose(source);
        }
        int n = 0;
        for (size_t i = 0; i < sizeof random; i++)
            n += snprintf(session + n, sizeof session - n, "%02x", random[i]);
        snprintf(session + n, sizeof session - n, "|%s", code);
        Records sessions = read_records("sessions.txt");
        add_record(&sessions, session);
        status = write_records("sessions.txt", &sessions);
        free_records(&sessions);
        session[n] = 0;
        *session_id = widen(client, MEM_ENTITLEMENTS, session);
    }
    free_records(&entitlements);
    free(code);
    return status;
}

void WSLFreeEntitlements(Client *client)
{
    client_free(client, MEM_ENTITLEMENTS);
}

int WSLAllocateEntitlement(Client *client, const wch *entitlement_id, int count, const wch *session_id)
{
    if (client->status != OK)
        return client->status;
    char *id = narrow(entitlement_id), *session = narrow(session_id), *code = NULL;
    Records sessions = read_records("sessions.txt"), entitlements = read_records("entitlements.txt");
    for (int i = 0; i < sessions.count; i++)
    {
        char *field[2];
        fields(sessions.line[i], field, 2);
        if (strcmp(field[0], session) == 0)
            code = field[1];
    }
    int status = code ? INVALID_COUNT : INVALID_SESSION;
    for (int i = 0; code && i < entitlements.count; i++)
    {
        char *field[11];
        char *line = strdup(entitlements.line[i]);
        fields(line, field, 11);
        if (strcmp(field[0], code) == 0 && strcmp(field[1], id) == 0 && count >= 1 && count <= atoi(field[6]))
        {
            char available[32];
            snprintf(available, sizeof available, "%d", atoi(field[6]) - count);
            field[6] = available;
            free(entitlements.line[i]);
            entitlements.line[i] = join(field, 11);
            status = write_records("entitlements.txt", &entitlements);
        }
        free(line);
    }
    free_records(&sessions);
    free_records(&entitlements);
    free(id);
    free(session);
    return status;
}

/* ---------- renewals waiting to be installed ---------- */

typedef struct Fulfillment
{
    wch *Id;
    wch *ProductName;
    wch *SerialNumber;
    wch *SADate;
    int Quantity;
    struct Fulfillment *next;
} Fulfillment;

/* fulfillments.txt: id|product|serial number|SA date (yyyy.MMdd)|quantity; the server has no text to add (*info) */
int WSLGetLicFulfillments(Client *client, Fulfillment **list, wch **info)
{
    if (client->status != OK)
        return client->status;
    Records fulfillments = read_records("fulfillments.txt");
    Fulfillment **tail = list;
    *list = NULL;
    *info = NULL;
    for (int i = 0; i < fulfillments.count; i++)
    {
        char *field[5];
        fields(fulfillments.line[i], field, 5);
        Fulfillment *fulfillment = client_alloc(client, MEM_FULFILLMENTS, sizeof(Fulfillment));
        fulfillment->Id = widen(client, MEM_FULFILLMENTS, field[0]);
        fulfillment->ProductName = widen(client, MEM_FULFILLMENTS, field[1]);
        fulfillment->SerialNumber = widen(client, MEM_FULFILLMENTS, field[2]);
        fulfillment->SADate = widen(client, MEM_FULFILLMENTS, field[3]);
        fulfillment->Quantity = atoi(field[4]);
        *tail = fulfillment;
        tail = &fulfillment->next;
    }
    free_records(&fulfillments);
    return *list ? OK : NO_FULFILLMENTS;
}

void WSLFreeLicFulfillments(Client *client)
{
    client_free(client, MEM_FULFILLMENTS);
}

/* installs a waiting renewal: it leaves the waiting list */
int WSLInstallLicRenewals(Client *client, const wch *fulfillment_id)
{
    if (client->status != OK)
        return client->status;
    char *id = narrow(fulfillment_id);
    Records fulfillments = read_records("fulfillments.txt");
    int status = NO_RENEWAL_LICENSE_FOUND;
    for (int i = 0; i < fulfillments.count; i++)
    {
        if (strncmp(fulfillments.line[i], id, strlen(id)) == 0 && fulfillments.line[i][strlen(id)] == '|')
        {
            free(fulfillments.line[i]);
            fulfillments.line[i] = NULL;
            status = write_records("fulfillments.txt", &fulfillments);
        }
    }
    free_records(&fulfillments);
    free(id);
    return status;
}

/* ---------- configuration ---------- */

typedef struct
{
    uint8_t Enabled;
    int PollingInterval;
    int RetentionPeriod;
    wch EarliestSampleDate[100];
    wch LatestSampleDate[100];
} ConfigUsageSample;

/* the times of the earliest and the latest stored usage sample (samples.txt: time|product-edition-model|...) */
static void sample_span(char *earliest, char *latest, size_t size)
{
    Records samples = read_records("samples.txt");
    earliest[0] = latest[0] = 0;
    for (int i = 0; i < samples.count; i++)
    {
        char *field[2];
        fields(samples.line[i], field, 2);
        if (!earliest[0] || strcmp(field[0], earliest) < 0)
            snprintf(earliest, size, "%s", field[0]);
        if (strcmp(field[0], latest) > 0)
            snprintf(latest, size, "%s", field[0]);
    }
    free_records(&samples);
}

int WSLGetConfigUsageSample(Client *client, ConfigUsageSample *config)
{
    if (client->status != OK)
        return client->status;
    char earliest[100], latest[100];
    sample_span(earliest, latest, sizeof earliest);
    memset(config, 0, sizeof *config);
    config->Enabled = (uint8_t)atoi(setting("usage_sampling"));
    config->PollingInterval = atoi(setting("polling_interval"));
    config->RetentionPeriod = atoi(setting("retention_period"));
    for (int i = 0; earliest[i]; i++)
        config->EarliestSampleDate[i] = (unsigned char)earliest[i];
    for (int i = 0; latest[i]; i++)
        config->LatestSampleDate[i] = (unsigned char)latest[i];
    return OK;
}

/* -1 leaves a value as it is */
int WSLSetConfigUsageSample(Client *client, int enable, int polling_interval, int retention_period)
{
    if (client->status != OK)
        return client->status;
    const char *keys[3] = { "usage_sampling", "polling_interval", "retention_period" };
    int values[3] = { enable, polling_interval, retention_period }, status = OK;
    for (int i = 0; i < 3 && status == OK; i++)
    {
        char value[32];
        snprintf(value, sizeof value, "%d", values[i]);
        if (values[i] != -1)
            status = change_setting(keys[i], value);
    }
    return status;
}

int WSLGetCEIPOption(Client *client, int *option)
{
    if (client->status != OK)
        return client->status;
    *option = index_of(CEIP_OPTIONS, setting("ceip_option"));
    return OK;
}

int WSLSetCEIPOption(Client *client, int option)
{
    if (client->status != OK)
        return client->status;
    return option >= 1 && option <= 3 ? change_setting("ceip_option", CEIP_OPTIONS[option]) : INVALID_CEIP_OPTION;
}

int WSLGetSARenewalConfigOptions(Client *client, int *option)
{
    if (client->status != OK)
        return client->status;
    *option = index_of(SA_RENEWAL_OPTIONS, setting("sa_renewal_option"));
    return OK;
}

int WSLSetSARenewalConfigOptions(Client *client, int option)
{
    if (client->status != OK)
        return client->status;
    return option >= 0 && option <= 2 ? change_setting("sa_renewal_option", SA_RENEWAL_OPTIONS[option]) : ERROR;
}

/* ---------- usage ---------- */

typedef struct UsageDetails
{
    wch *PEM;
    int Modeltype;
    wch *SADate;
    wch *Name;
    struct UsageDetails *next;
} UsageDetails;

/* usage.txt: product-edition-model|model type (User, Device, Concurrent)|SA date|name */
int WSLGetLicenseUsageDetails(Client *client, const wch *pem, UsageDetails **list)
{
    if (client->status != OK)
        return client->status;
    char *product = narrow(pem);
    Records usages = read_records("usage.txt");
    UsageDetails **tail = list;
    *list = NULL;
    for (int i = 0; i < usages.count; i++)
    {
        char *field[4];
        fields(usages.line[i], field, 4);
        if (strcmp(field[0], product) != 0)
            continue;
        UsageDetails *usage = client_alloc(client, MEM_USAGE, sizeof(UsageDetails));
        usage->PEM = widen(client, MEM_USAGE, field[0]);
        usage->Modeltype = index_of(MODEL_TYPES, field[1]);
        usage->SADate = widen(client, MEM_USAGE, field[2]);
        usage->Name = widen(client, MEM_USAGE, field[3]);
        *tail = usage;
        tail = &usage->next;
    }
    free_records(&usages);
    free(product);
    return *list ? OK : NO_USAGE;
}

void WSLFreeLicenseUsageDetails(Client *client)
{
    client_free(client, MEM_USAGE);
}

typedef struct
{
    wch *Name;
    wch *Edition;
    wch *Model;
} Product;

typedef struct
{
    wch *ProductEditionModel;
    wch *SubscriptionAdvantageDate;
    wch *ExpirationDate;
    wch *LicenseSerialNos;
    wch *VendorString;
    wch *LicenseType;
    wch *Notices;
    wch *StartDates;
    wch *LicenseIssueDate;
} LicensePool;

typedef struct UsageSample
{
    wch *datetime;
    int AvailableLicensesIncludingDraft;
    int OverdraftLicenses;
    int count;
    struct UsageSample *next;
} UsageSample;

typedef struct LicPoolUsage
{
    LicensePool *LicPool;
    UsageSample *UsageSampleHead;
    struct LicPoolUsage *next;
} LicPoolUsage;

typedef struct
{
    wch *LSVersion;
    wch *Mac_Address;
    wch *EarliestDateOfSample;
    wch *MostRecentDateOfSample;
    LicPoolUsage *licensePoolUsageHead;
} HistoricalUsage;

static int matches(const wch *pattern, const char *value)
{
    char *wanted = narrow(pattern);
    int match = strcmp(wanted, "*") == 0 || strcmp(wanted, value) == 0;
    free(wanted);
    return match;
}

static const char *mac_address(void)
{
    static char mac[64];
    struct ifaddrs *list, *entry;
    snprintf(mac, sizeof mac, "00:00:00:00:00:00");
    if (getifaddrs(&list) != 0)
        return mac;
    for (entry = list; entry; entry = entry->ifa_next)
    {
        char path[512];
        FILE *file;
        snprintf(path, sizeof path, "/sys/class/net/%s/address", entry->ifa_name);
        if (strcmp(entry->ifa_name, "lo") != 0 && (file = fopen(path, "r")))
        {
            if (fgets(mac, sizeof mac, file))
                mac[strcspn(mac, "\n")] = 0;
            fclose(file);
            break;
        }
    }
    freeifaddrs(list);
    return mac;
}

/* pools.txt: product-edition-model|SA date|expiry dates split by spaces|serial numbers|vendor string|license type|notices|start dates|issue date
   samples.txt: time (yyyy-MM-ddTHH:mm:ssZ)|product-edition-model|available including overdraft|overdraft|count */
int WSLGetHistoricalUsage(Client *client, const wch *start_date, const wch *end_date, Product *products, int product_count,
                          const wch *subscription_advantage_date, HistoricalUsage **result)
{
    if (client->status != OK)
        return client->status;
    char *start = narrow(start_date), *end = narrow(end_date), earliest[100], latest[100];
    Records pools = read_records("pools.txt"), samples = read_records("samples.txt");
    sample_span(earliest, latest, sizeof earliest);
    HistoricalUsage *usage = client_alloc(client, MEM_HISTORY, sizeof(HistoricalUsage));
    usage->LSVersion = widen(client, MEM_HISTORY, setting("ls_version"));
    usage->Mac_Address = widen(client, MEM_HISTORY, mac_address());
    usage->EarliestDateOfSample = widen(client, MEM_HISTORY, earliest);
    usage->MostRecentDateOfSample = widen(client, MEM_HISTORY, latest);
    LicPoolUsage **tail = &usage->licensePoolUsageHead;
    char *(*sample_field)[5] = calloc(samples.count + 1, sizeof *sample_field);
    for (int i = 0; i < samples.count; i++)
        fields(samples.line[i], sample_field[i], 5);
    for (int i = 0; i < pools.count; i++)
    {
        char *field[9], pem[1024];
        fields(pools.line[i], field, 9);
        snprintf(pem, sizeof pem, "%s", field[0]);
        char *part[3];
        part[0] = strtok(pem, "_");
        part[1] = strtok(NULL, "_");
        part[2] = strtok(NULL, "_");
        int wanted = 0;
        for (int p = 0; p < product_count && part[2]; p++)
            wanted |= matches(products[p].Name, part[0]) && matches(products[p].Edition, part[1]) && matches(products[p].Model, part[2]);
        if (!wanted)
            continue;
        LicPoolUsage *pool_usage = client_alloc(client, MEM_HISTORY, sizeof(LicPoolUsage));
        LicensePool *pool = client_alloc(client, MEM_HISTORY, sizeof(LicensePool));
        pool->ProductEditionModel = widen(client, MEM_HISTORY, field[0]);
        pool->SubscriptionAdvantageDate = widen(client, MEM_HISTORY, field[1]);
        pool->ExpirationDate = widen(client, MEM_HISTORY, field[2]);
        pool->LicenseSerialNos = widen(client, MEM_HISTORY, field[3]);
        pool->VendorString = widen(client, MEM_HISTORY, field[4]);
        pool->LicenseType = widen(client, MEM_HISTORY, field[5]);
        pool->Notices = widen(client, MEM_HISTORY, field[6]);
        pool->StartDates = widen(client, MEM_HISTORY, field[7]);
        pool->LicenseIssueDate = widen(client, MEM_HISTORY, field[8]);
        pool_usage->LicPool = pool;
        UsageSample **sample_tail = &pool_usage->UsageSampleHead;
        for (int s = 0; s < samples.count; s++)
        {
            /* the sample's fields: time, product-edition-model, available, overdraft, count */
            char **sample_line = sample_field[s];
            if (strcmp(sample_line[1], field[0]) != 0 || (*start && strcmp(sample_line[0], start) < 0) || (*end && strcmp(sample_line[0], end) > 0))
                continue;
            UsageSample *sample = client_alloc(client, MEM_HISTORY, sizeof(UsageSample));
            sample->datetime = widen(client, MEM_HISTORY, sample_line[0]);
            sample->AvailableLicensesIncludingDraft = atoi(sample_line[2]);
            sample->OverdraftLicenses = atoi(sample_line[3]);
            sample->count = atoi(sample_line[4]);
            *sample_tail = sample;
            sample_tail = &sample->next;
        }
        *tail = pool_usage;
        tail = &pool_usage->next;
    }
    free(sample_field);
    free_records(&pools);
    free_records(&samples);
    free(start);
    free(end);
    *result = usage;
    return OK;
}

void WSLFreeHistoricalUsage(Client *client)
{
    client_free(client, MEM_HISTORY);
}

/* ---------- alerts ---------- */

typedef struct AlertMessage
{
    wch *TypeCode;
    int Level;
    int Priority;
    wch *DescriptionTitle;
    wch *DescriptionDetail;
    wch *DescriptionAction;
    struct AlertMessage *next;
} AlertMessage;

typedef struct
{
    wch *PEM;
    wch *BurninDate;
    wch *Metadata;
    int FilterThreshold;
    int AnnoyanceRequester;
    AlertMessage *alertmsgs;
} Alerts;

/* alerts.txt: product-edition-model|type code|level (Alarm, Alert, Info)|priority|title|detail|action */
int WSLGetAlerts(Client *client, Alerts **result, const wch *pem, const wch *burnin_date, int filter_threshold,
                 const wch *metadata, int annoyance_requester, int locale)
{
    if (client->status != OK)
        return client->status;
    char *product = narrow(pem), *date = narrow(burnin_date), *data = narrow(metadata);
    Records messages = read_records("alerts.txt"), names = read_records("names.txt");
    Alerts *alerts = client_alloc(client, MEM_ALERTS, sizeof(Alerts));
    alerts->PEM = widen(client, MEM_ALERTS, product);
    alerts->BurninDate = widen(client, MEM_ALERTS, date);
    alerts->Metadata = widen(client, MEM_ALERTS, data);
    alerts->FilterThreshold = filter_threshold;
    alerts->AnnoyanceRequester = annoyance_requester;
    AlertMessage **tail = &alerts->alertmsgs;
    for (int i = 0; i < messages.count; i++)
    {
        char *field[7];
        fields(messages.line[i], field, 7);
        if (strcmp(field[0], product) != 0 || atoi(field[3]) > filter_threshold)
            continue;
        AlertMessage *message = client_alloc(client, MEM_ALERTS, sizeof(AlertMessage));
        message->TypeCode = widen(client, MEM_ALERTS, field[1]);
        message->Level = index_of(ALERT_LEVELS, field[2]);
        message->Priority = atoi(field[3]);
        message->DescriptionTitle = localized(client, MEM_ALERTS, &names, locale, field[4]);
        message->DescriptionDetail = localized(client, MEM_ALERTS, &names, locale, field[5]);
        message->DescriptionAction = localized(client, MEM_ALERTS, &names, locale, field[6]);
        *tail = message;
        tail = &message->next;
    }
    free_records(&messages);
    free_records(&names);
    free(product);
    free(date);
    free(data);
    *result = alerts;
    return OK;
}

void WSLFreeAlerts(Client *client)
{
    client_free(client, MEM_ALERTS);
}

/* ---------- localized names ---------- */

typedef struct FeatureLocalizedInfo
{
    wch *FeatureName;
    wch *ProductNameandEdition;
    wch *ModelName;
    wch *Version;
    struct FeatureLocalizedInfo *next;
} FeatureLocalizedInfo;

typedef struct LicenseTypeLocalizedInfo
{
    wch *TypeName;
    wch *FriendlyName;
    wch *Version;
    struct LicenseTypeLocalizedInfo *next;
} LicenseTypeLocalizedInfo;

typedef struct
{
    FeatureLocalizedInfo *Features;
    LicenseTypeLocalizedInfo *LicenseTypes;
} LocalizedNames;

/* features.txt: feature|product and edition|model|version; license_types.txt: type|version; names in the locale from names.txt */
int WSLGetLicLocalizedNames(Client *client, int locale, LocalizedNames **result)
{
    if (client->status != OK)
        return client->status;
    Records features = read_records("features.txt"), types = read_records("license_types.txt"), names = read_records("names.txt");
    LocalizedNames *localized_names = client_alloc(client, MEM_NAMES, sizeof(LocalizedNames));
    FeatureLocalizedInfo **feature_tail = &localized_names->Features;
    LicenseTypeLocalizedInfo **type_tail = &localized_names->LicenseTypes;
    for (int i = 0; i < features.count; i++)
    {
        char *field[4];
        fields(features.line[i], field, 4);
        FeatureLocalizedInfo *feature = client_alloc(client, MEM_NAMES, sizeof(FeatureLocalizedInfo));
        feature->FeatureName = widen(client, MEM_NAMES, field[0]);
        feature->ProductNameandEdition = localized(client, MEM_NAMES, &names, locale, field[1]);
        feature->ModelName = localized(client, MEM_NAMES, &names, locale, field[2]);
        feature->Version = widen(client, MEM_NAMES, field[3]);
        *feature_tail = feature;
        feature_tail = &feature->next;
    }
    for (int i = 0; i < types.count; i++)
    {
        char *field[2];
        fields(types.line[i], field, 2);
        LicenseTypeLocalizedInfo *type = client_alloc(client, MEM_NAMES, sizeof(LicenseTypeLocalizedInfo));
        type->TypeName = widen(client, MEM_NAMES, field[0]);
        type->FriendlyName = localized(client, MEM_NAMES, &names, locale, field[0]);
        type->Version = widen(client, MEM_NAMES, field[1]);
        *type_tail = type;
        type_tail = &type->next;
    }
    free_records(&features);
    free_records(&types);
    free_records(&names);
    *result = localized_names;
    return OK;
}

void WSLFreeLicLocalizedNames(Client *client)
{
    client_free(client, MEM_NAMES);
}
