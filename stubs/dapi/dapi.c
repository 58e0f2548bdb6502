/* Stand-in for the native Dante SDK that ManagedDanteLib calls: only the functions that its
 * managed classes call are here (declared in its Module1.cs and stubs/dapi/dapi_types.cs). It
 * serves simulated units, and a simulated domain manager (DDM), from the settings file named by
 * the environment variable DANTE_SIMULATION_FILE, read again at each runtime step and rediscovery:
 *
 *   ddm    <host> <user> <password>
 *   domain <name>
 *   unit   <interface> <mac> <ip> <name> <manufacturer> <model id> <tx names|-> <rx subscriptions|-> [domain]
 *
 * Channel lists are comma-separated ("-" for none, or for an unsubscribed rx channel). A unit is
 * browsed on the local interface it names (the interfaces are the host's own), or, with a domain,
 * through the DDM once logged in with that domain chosen. A unit left out of the file vanishes.
 * A unit sent a firmware upgrade control reads the file it names, part of it at each runtime step,
 * and reports its upgrade status to the conmon client's message callback: writing, then done, or
 * failed when it cannot open the file. */
#include <ifaddrs.h>
#include <net/if.h>
#include <netinet/in.h>
#include <arpa/inet.h>
#include <linux/if_packet.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MAX_UNITS 64
#define MAX_CH 16

typedef struct { uint32_t index, ipv4; uint8_t mac[6]; char name[34]; } aud_interface_identifier_t;
typedef struct { uint32_t num_interface_indexes, interface_indexes[4]; } db_browse_config_t;
typedef struct { uint8_t data[16]; } dante_domain_uuid;
typedef struct { dante_domain_uuid uuid; char name[64]; } dante_domain_info;
typedef struct { uint8_t device_id[8]; uint16_t process_id; } dante_instance_id;
typedef struct { uint32_t host; uint16_t port; } dante_ipv4_address;

typedef struct
{
	char ifname[32], domain[64], name[64];
	uint8_t manf[8], model[8];
	uint32_t ip;
	int ntx, nrx, present;
	char tx[MAX_CH][32], rx[MAX_CH][64];
	char *rxp[MAX_CH];
	dante_instance_id instance;
	uint8_t upgrade_vendor[8];
	char upgrade[256];
	uint32_t upgrade_written;
	int upgrading;
} unit;

typedef struct { int started, domain; uint32_t ifindex; int n; unit *list[MAX_UNITS]; } browse;

enum { NO_DDM, DISCONNECTED, CONNECTED, LOGIN_FAILED };

static unit units[MAX_UNITS];
static int nunits, ndomains, have_ddm, state = DISCONNECTED, current = -1, nbrowses;
static char domains[16][64], ddm_host[128], ddm_user[64], ddm_pass[64], manual_host[128];
static browse *browses[32];
static int token; /* the address handed out for the opaque dapi, env, runtime and handler */

static void split(char *list, char *out, int width, int *n)
{
	*n = 0;
	for (char *s = strtok(list, ","); s && *n < MAX_CH; s = strtok(NULL, ","))
		snprintf(out + (*n)++ * width, width, "%s", strcmp(s, "-") ? s : "");
}

static void reload(void)
{
	const char *path = getenv("DANTE_SIMULATION_FILE");
	FILE *f = path ? fopen(path, "r") : NULL;
	char line[1024], a[8][256], tx[512], rx[1024];
	for (int i = 0; i < nunits; i++) units[i].present = 0;
	ndomains = have_ddm = 0;
	while (f && fgets(line, sizeof line, f))
	{
		a[7][0] = 0;
		if (sscanf(line, "ddm %127s %63s %63s", ddm_host, ddm_user, ddm_pass) == 3) have_ddm = 1;
		else if (ndomains < 16 && sscanf(line, "domain %63s", domains[ndomains]) == 1) ndomains++;
		else if (sscanf(line, "unit %31s %255s %255s %63s %255s %255s %511s %1023s %63s", a[0], a[1], a[2],
		                a[3], a[4], a[5], tx, rx, a[7]) >= 8)
		{
			unsigned m[6];
			int i = 0;
			sscanf(a[1], "%x:%x:%x:%x:%x:%x", &m[0], &m[1], &m[2], &m[3], &m[4], &m[5]);
			while (i < nunits && memcmp(units[i].instance.device_id, (uint8_t[]){m[0], m[1], m[2], m[3], m[4], m[5]}, 6)) i++;
			if (i == nunits && nunits < MAX_UNITS)
			{
				unit *u = &units[nunits++];
				memset(u, 0, sizeof *u);
				for (int k = 0; k < 6; k++) u->instance.device_id[k] = m[k];
				snprintf(u->ifname, sizeof u->ifname, "%s", a[0]);
				u->ip = inet_addr(a[2]);
				snprintf(u->name, sizeof u->name, "%s", a[3]);
				memcpy(u->manf, a[4], strnlen(a[4], 8));
				uint64_t model = strtoull(a[5], NULL, 0);
				for (int k = 0; k < 8; k++) u->model[k] = (uint8_t)(model >> (56 - 8 * k));
				split(tx, u->tx[0], 32, &u->ntx);
				split(rx, u->rx[0], 64, &u->nrx);
				for (int k = 0; k < u->nrx; k++) u->rxp[k] = u->rx[k];
				snprintf(u->domain, sizeof u->domain, "%s", a[7]);
			}
			if (i < MAX_UNITS) units[i].present = 1;
		}
	}
	if (f) fclose(f);
}

static int reachable(void)
{
	return have_ddm && (!manual_host[0] || !strcmp(manual_host, ddm_host));
}

static void rebuild(void)
{
	for (int b = 0; b < nbrowses; b++)
	{
		browse *br = browses[b];
		br->n = 0;
		for (int i = 0; br->started && i < nunits; i++)
		{
			unit *u = &units[i];
			if (!u->present) continue;
			if (br->domain ? (u->domain[0] && reachable() && state == CONNECTED && current >= 0 && !strcmp(u->domain, domains[current]))
			               : (!u->domain[0] && if_nametoindex(u->ifname) == br->ifindex))
				br->list[br->n++] = u;
		}
	}
}

static unit *by_name(const char *name)
{
	for (int i = 0; i < nunits; i++)
		if (units[i].present && !strcmp(units[i].name, name)) return &units[i];
	return NULL;
}

/* memory, dapi and the interfaces */
void *new(unsigned size) { return calloc(1, size); }
void delete(void *p, unsigned size) { free(p); }
unsigned dapi_new(void **dapi) { *dapi = &token; return 0; }
void dapi_delete(void *dapi) { }
void *dapi_get_env(void *dapi) { return &token; }
void *dapi_get_runtime(void *dapi) { return &token; }
void *dapi_get_domain_handler(void *dapi) { return &token; }
static void upgrade_step(unit *u);

unsigned dapi_utils_step(void *runtime, unsigned timeout_ms, int flags)
{
	reload();
	rebuild();
	for (int i = 0; i < nunits; i++)
		if (units[i].upgrading) upgrade_step(&units[i]);
	return 0;
}

unsigned aud_interface_get_identifiers(void *env, aud_interface_identifier_t *ids, unsigned max)
{
	struct ifaddrs *all, *a, *p;
	unsigned n = 0;
	if (getifaddrs(&all)) return 0;
	for (a = all; a && n < max; a = a->ifa_next)
	{
		if (!a->ifa_addr || a->ifa_addr->sa_family != AF_INET || if_nametoindex(a->ifa_name) == (n ? ids[n - 1].index : 0)) continue;
		memset(&ids[n], 0, sizeof ids[n]);
		ids[n].index = if_nametoindex(a->ifa_name);
		ids[n].ipv4 = ((struct sockaddr_in *)a->ifa_addr)->sin_addr.s_addr;
		snprintf(ids[n].name, sizeof ids[n].name, "%s", a->ifa_name);
		for (p = all; p; p = p->ifa_next)
			if (p->ifa_addr && p->ifa_addr->sa_family == AF_PACKET && !strcmp(p->ifa_name, a->ifa_name))
				memcpy(ids[n].mac, ((struct sockaddr_ll *)p->ifa_addr)->sll_addr, 6);
		n++;
	}
	freeifaddrs(all);
	return n;
}

/* conmon: the client tells a device's instance (its MAC) by the device's name */
void *conmon_client_config_new(const char *name) { return &token; }
unsigned conmon_client_new_dapi(void *dapi, void *config, void **client) { *client = &token; return 0; }
unsigned conmon_client_delete(void *client) { return 0; }

dante_instance_id *conmon_client_instance_id_for_device_name(void *client, const char *name)
{
	unit *u = by_name(name);
	return u ? &u->instance : NULL;
}

/* conmon messages: the head tells the sending unit, the vendor whose layout the body has, and the
 * body's size. An upgrade control and an upgrade status share one body: its type, the upgrade's
 * state and progress in bytes, and the source file's name. */
typedef struct { dante_instance_id instance; uint8_t vendor[8]; uint16_t body_size; } conmon_message_head;
typedef struct { uint16_t max_body_size, body_size; } conmon_message_size_info;
typedef struct { char *filename; } conmon_audinate_upgrade_source_file;
typedef struct { uint16_t state; uint32_t current, total; } conmon_audinate_upgrade_status;
typedef struct { uint16_t type, state; uint32_t current, total; char file[]; } upgrade_body;

enum { UPGRADE_CONTROL = 1, UPGRADE_STATUS };
enum { WRITING = 1, DONE, FAILED };

static void (*message_callback)(void *client, conmon_message_head *head, upgrade_body *body);

unsigned conmon_audinate_init_upgrade_control_v3(upgrade_body *body, conmon_message_size_info *size, unsigned max_body_size)
{
	if (max_body_size < sizeof *body + 1 || max_body_size > 0xFFFF) return 1;
	memset(body, 0, sizeof *body + 1);
	body->type = UPGRADE_CONTROL;
	size->max_body_size = (uint16_t)max_body_size;
	size->body_size = sizeof *body + 1;
	return 0;
}

unsigned conmon_audinate_upgrade_control_set_source_file(upgrade_body *body, conmon_message_size_info *size, conmon_audinate_upgrade_source_file *file)
{
	size_t length = strlen(file->filename) + 1;
	if (sizeof *body + length > size->max_body_size) return 1;
	memcpy(body->file, file->filename, length);
	size->body_size = (uint16_t)(sizeof *body + length);
	return 0;
}

unsigned conmon_client_set_message_callback(void *client, void (*callback)(void *, conmon_message_head *, upgrade_body *))
{
	message_callback = callback;
	return 0;
}

/* The named unit takes an upgrade control whose file name fits in the body it came in. */
unsigned conmon_client_send_control_message(void *client, const char *name, const uint8_t *vendor, const upgrade_body *body, uint16_t body_size)
{
	unit *u = by_name(name);
	if (!u || body_size <= sizeof *body || body->type != UPGRADE_CONTROL || !memchr(body->file, 0, body_size - sizeof *body)
	    || strlen(body->file) >= sizeof u->upgrade) return 1;
	memcpy(u->upgrade_vendor, vendor, 8);
	snprintf(u->upgrade, sizeof u->upgrade, "%s", body->file);
	u->upgrade_written = 0;
	u->upgrading = 1;
	return 0;
}

/* One step of a unit's upgrade: it reads the next 64 KiB of the file and reports how far it is. */
static void upgrade_step(unit *u)
{
	static char part[65536];
	char buffer[sizeof(upgrade_body) + sizeof u->upgrade];
	upgrade_body *body = (upgrade_body *)buffer;
	conmon_message_head head;
	FILE *f = fopen(u->upgrade, "rb");
	memset(body, 0, sizeof *body);
	body->type = UPGRADE_STATUS;
	body->state = FAILED;
	if (f)
	{
		fseek(f, 0, SEEK_END);
		body->total = (uint32_t)ftell(f);
		fseek(f, u->upgrade_written, SEEK_SET);
		body->current = u->upgrade_written += (uint32_t)fread(part, 1, sizeof part, f);
		body->state = body->current < body->total ? WRITING : DONE;
		fclose(f);
	}
	u->upgrading = body->state == WRITING;
	strcpy(body->file, u->upgrade);
	head.instance = u->instance;
	memcpy(head.vendor, u->upgrade_vendor, 8);
	head.body_size = (uint16_t)(sizeof *body + strlen(body->file) + 1);
	if (message_callback) message_callback(&token, &head, body);
}

void conmon_message_head_get_instance_id(conmon_message_head *head, dante_instance_id *instance) { *instance = head->instance; }
uint8_t *conmon_message_head_get_vendor_id(conmon_message_head *head) { return head->vendor; }
uint16_t conmon_message_head_get_body_size(conmon_message_head *head) { return head->body_size; }

/* The status readers take a body of the given size that holds an upgrade status. */
static int upgrade_status(const upgrade_body *body, unsigned body_size)
{
	return body_size > sizeof *body && body->type == UPGRADE_STATUS && memchr(body->file, 0, body_size - sizeof *body);
}

unsigned conmon_audinate_upgrade_status_get_upgrade_status(upgrade_body *body, unsigned body_size, conmon_audinate_upgrade_status *status)
{
	if (!upgrade_status(body, body_size)) return 1;
	status->state = body->state;
	status->current = body->current;
	status->total = body->total;
	return 0;
}

unsigned conmon_audinate_upgrade_status_get_source_file_info(upgrade_body *body, unsigned body_size, conmon_audinate_upgrade_source_file *file)
{
	if (!upgrade_status(body, body_size)) return 1;
	file->filename = body->file;
	return 0;
}

/* browsing */
unsigned db_browse_new_dapi(void *dapi, unsigned types, browse **b)
{
	if (nbrowses == 32) return 1;
	*b = browses[nbrowses++] = calloc(1, sizeof(browse));
	return 0;
}

void db_browse_config_init_defaults(db_browse_config_t *config) { memset(config, 0, sizeof *config); }

unsigned db_browse_start_config(browse *b, db_browse_config_t *config)
{
	b->domain = config->num_interface_indexes == 0;
	b->ifindex = config->interface_indexes[0];
	b->started = 1;
	rebuild();
	return 0;
}

void db_browse_stop(browse *b) { b->started = 0; b->n = 0; }
unsigned db_browse_rediscover(browse *b, unsigned flags) { reload(); rebuild(); return 0; }
browse *db_browse_get_network(browse *b) { return b; }
unsigned db_browse_network_get_num_devices(browse *net) { return net->n; }
unit *db_browse_network_device_at_index(browse *net, unsigned i) { return i < (unsigned)net->n ? net->list[i] : NULL; }
const char *db_browse_device_get_name(unit *u) { return u->name; }
uint8_t *db_browse_device_get_manufacturer_id(unit *u) { return u->manf; }
uint8_t *db_browse_device_get_model_id(unit *u) { return u->model; }
char *db_browse_device_channel_at_index(unit *u, unsigned i) { return i < (unsigned)u->ntx ? u->tx[i] : NULL; }
const char *db_browse_channel_get_canonical_name(const char *channel) { return channel; }

char *dante_id64_to_ascii_string(const uint8_t *id, char *buf, unsigned size)
{
	snprintf(buf, size, "%.8s", (const char *)id);
	return buf;
}

/* routing: a device opened by name */
unsigned dr_devices_new_dapi(void *dapi, void **devices) { *devices = &token; return 0; }

unsigned dr_device_open_remote(void *devices, const char *name, unit **device)
{
	*device = by_name(name);
	return *device ? 0 : 1;
}

unsigned dr_device_get_address(unit *u, dante_ipv4_address *address)
{
	address->host = u->ip;
	address->port = 0;
	return 0;
}

uint16_t dr_device_num_txchannels(unit *u) { return (uint16_t)u->ntx; }

unsigned dr_device_get_rxchannels(unit *u, uint16_t *n, char ***channels)
{
	*n = (uint16_t)u->nrx;
	*channels = u->rxp;
	return 0;
}

const char *dr_rxchannel_get_subscription(const char *channel) { return channel[0] ? channel : NULL; }

unsigned dr_device_close_rename(unit *u, const char *name)
{
	snprintf(u->name, sizeof u->name, "%s", name);
	return 0;
}

/* the domain handler and its DDM */
int dante_domain_handler_get_state(void *handler) { return reachable() ? state : NO_DDM; }

const char *ddh_state_to_string(int s)
{
	static const char *names[] = { "NO_DDM", "DISCONNECTED", "CONNECTED", "LOGIN_FAILED" };
	return s >= 0 && s < 4 ? names[s] : "UNKNOWN";
}

unsigned dante_domain_handler_set_manual_ddm(void *handler, const char *host, uint16_t port)
{
	snprintf(manual_host, sizeof manual_host, "%s", host);
	state = DISCONNECTED;
	current = -1;
	return 0;
}

unsigned dante_domain_handler_connect(void *handler, const char *user, const char *password)
{
	if (!reachable()) return 1;
	state = !strcmp(user, ddm_user) && !strcmp(password, ddm_pass) ? CONNECTED : LOGIN_FAILED;
	return state == CONNECTED ? 0 : 1;
}

unsigned dante_domain_handler_num_available_domains(void *handler)
{
	return reachable() && state == CONNECTED ? ndomains : 0;
}

dante_domain_info dante_domain_handler_available_domain_at_index(void *handler, unsigned i)
{
	dante_domain_info info;
	memset(&info, 0, sizeof info);
	if (i < dante_domain_handler_num_available_domains(handler))
	{
		info.uuid.data[0] = 0xd0;
		info.uuid.data[15] = (uint8_t)(i + 1);
		snprintf(info.name, sizeof info.name, "%s", domains[i]);
	}
	return info;
}

dante_domain_info dante_domain_handler_available_domain_with_name(void *handler, const char *name)
{
	unsigned i = 0;
	while (i < dante_domain_handler_num_available_domains(handler) && strcmp(domains[i], name)) i++;
	return dante_domain_handler_available_domain_at_index(handler, i);
}

unsigned dante_domain_handler_set_current_domain_by_uuid(void *handler, dante_domain_uuid uuid)
{
	int i = uuid.data[15] - 1;
	if (uuid.data[0] != 0xd0 || i < 0 || (unsigned)i >= dante_domain_handler_num_available_domains(handler)) return 1;
	current = i;
	rebuild();
	return 0;
}

dante_domain_info dante_domain_handler_get_current_domain(void *handler)
{
	return dante_domain_handler_available_domain_at_index(handler, current < 0 ? ~0u : (unsigned)current);
}
