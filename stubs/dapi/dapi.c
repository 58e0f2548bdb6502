/* Stand-in for the native Dante SDK that ManagedDanteLib (005) calls: only the functions that its
 * managed classes call are here (declared in 005 Module1.cs and stubs/dapi/dapi_types.cs). It
 * serves simulated units, and a simulated domain manager (DDM), from the settings file named by
 * the environment variable DANTE_SIMULATION_FILE, read again at each runtime step and rediscovery:
 *
 *   ddm    <host> <user> <password>
 *   domain <name>
 *   unit   <interface> <mac> <ip> <name> <manufacturer> <model id> <tx names|-> <rx subscriptions|-> [domain]
 *
 * Channel lists are comma-separated ("-" for none, or for an unsubscribed rx channel). A unit is
 * browsed on the local interface it names (the interfaces are the host's own), or, with a domain,
 * through the DDM once logged in with that domain chosen. A unit left out of the file vanishes. */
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
unsigned dapi_utils_step(void *runtime, unsigned timeout_ms, int flags) { reload(); rebuild(); return 0; }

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
