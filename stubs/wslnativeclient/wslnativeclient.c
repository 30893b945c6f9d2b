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

enum { MEM_ADDRESS, MEM_CERTIFICATE, MEM_SERVERINFO, MEM_CAPABILITY, MEM_PRIVILEGE, MEM_USERS, MEM_KINDS };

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

static char *narrow(const wch *s)
{
    size_t n = 0;
    while (s && s[n])
        n++;
    char *out = malloc(n + 1);
    for (size_t i = 0; i < n; i++)
        out[i] = s[i] < 0x80 ? (char)s[i] : '?';
    out[n] = 0;
    return out;
}

static wch *widen(Client *client, int kind, const char *s)
{
    size_t n = strlen(s);
    wch *out = client_alloc(client, kind, (n + 1) * sizeof(wch));
    for (size_t i = 0; i < n; i++)
        out[i] = (unsigned char)s[i];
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
        records.line = realloc(records.line, (records.count + 1) * sizeof(char *));
        records.line[records.count++] = strdup(line);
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
