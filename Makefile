# Builds everything into out/ (native stand-ins with gcc, assemblies with dotnet) and runs the
# tests with xunit's net48 console runner under Mono. See README.md.
OUT    := out
NATIVE := $(patsubst stubs/native/%.c,$(OUT)/lib%.so,$(wildcard stubs/native/*.c))
LIBS_FioDll := -ltiff
PKGS    = $(shell dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
export MONO_IOMAP := all

.PHONY: build test
build: $(NATIVE)
	dotnet build NetworkTWAINDriver.slnx -nologo -clp:ErrorsOnly

$(OUT)/lib%.so: stubs/native/%.c $(wildcard stubs/native/*.h)
	@mkdir -p $(OUT)
	gcc -shared -fPIC -O2 -Wall -o $@ $< $(LIBS_$*) -lpthread

test: build
	cd $(OUT) && XDG_CONFIG_HOME=$$(mktemp -d) mono $(PKGS)xunit.runner.console/2.9.3/tools/net48/xunit.console.exe NetworkTWAINDriver.Tests.exe -noshadow -parallel none

# The program with the device stand-in (on a copy of its sample folder: deletes are real).
DEVICE = rm -rf /tmp/ntd-device && cp -r stubs/device/sample /tmp/ntd-device && \
	{ python3 stubs/device/device.py --folder /tmp/ntd-device & dev=$$!; sleep 1; }
.PHONY: run twain
run: build
	$(DEVICE); cd $(OUT) && mono NetworkTWAINDriver.exe; kill $$dev

# The TWAIN data-source stand-in hosting the driver; the pages land in /tmp/ntd-pages.
twain: build
	$(DEVICE); cd $(OUT) && mono TwainDataSource.exe /tmp/ntd-pages; kill $$dev
