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

/* ---------- memory: one arena a kind of answer, per handle ---------- */

enum
{
    MEM_ADDRESS, MEM_CERTIFICATE, MEM_SERVERINFO, MEM_CAPABILITY, MEM_PRIVILEGE, MEM_USERS, MEM_INVENTORY,
    MEM_LAS_INVENTORY, MEM_ENTITLEMENTS, MEM_FULFILLMENTS, MEM_KINDS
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

typedef struct Inventory
{
    PoolNames names;
    int InUse;
    int Available;
    int Overdraft;
    struct Inventory *next;
} Inventory;

typedef struct LasInventory
{
    PoolNames names;
    wch *VendorString;
    int InUse;
    int Available;
    int Overdraft;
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
static void fill_pool(Client *client, int kind, PoolNames *pool, int *counts, char **field, Records *names, int locale)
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
    for (int i = 0; i < 3; i++)
        counts[i] = atoi(field[6 + i]);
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
        fill_pool(client, MEM_INVENTORY, &pool->names, &pool->InUse, field, &names, locale);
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
        fill_pool(client, MEM_LAS_INVENTORY, &pool->names, &pool->InUse, field + 2, &names, locale);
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

int WSLFreeEntitlements(Client *client)
{
    client_free(client, MEM_ENTITLEMENTS);
    return OK;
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

/* fulfillments.txt: id|product|serial number|SA date (yyyy.MMdd)|quantity */
int WSLGetLicFulfillments(Client *client, Fulfillment **list)
{
    if (client->status != OK)
        return client->status;
    Records fulfillments = read_records("fulfillments.txt");
    Fulfillment **tail = list;
    *list = NULL;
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

int WSLFreeLicFulfillments(Client *client)
{
    client_free(client, MEM_FULFILLMENTS);
    return OK;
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
